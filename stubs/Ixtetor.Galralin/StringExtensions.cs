// Stand-in for the Galralin framework (the maker's, not served): its string, object and collection extensions and NameValue.
namespace System
{
    public static class GalralinStringExtensions
    {
        public static bool IsNullOrEmpty(this string str) => string.IsNullOrEmpty(str);

        public static bool IsNullOrWhiteSpace(this string str) => string.IsNullOrWhiteSpace(str);
    }

    public static class GalralinObjectExtensions
    {
        public static T As<T>(this object obj) where T : class => (T)obj;
    }
}

namespace Ixtetor.Galralin
{
    public class NameValue(string name, string value)
    {
        public string Name { get; set; } = name;
        public string Value { get; set; } = value;
    }
}

namespace System.Collections.Generic
{
    public static class GalralinCollectionExtensions
    {
        /// <summary>Adds the item that <paramref name="itemFactory"/> makes unless an item matches <paramref name="predicate"/>.</summary>
        public static bool AddIfNotContains<T>(this ICollection<T> source, Func<T, bool> predicate, Func<T> itemFactory)
        {
            if (source.Any(predicate))
            {
                return false;
            }
            source.Add(itemFactory());
            return true;
        }

        /// <summary>Removes the given items; returns those that were there.</summary>
        public static List<T> RemoveAll<T>(this ICollection<T> source, IEnumerable<T> items) => items.Where(source.Remove).ToList();
    }
}
