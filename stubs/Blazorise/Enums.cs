// Stand-in for Blazorise (a paid licence, not served): the enums the module's pages pass.
namespace Blazorise;

public enum Color { Default, Primary, Secondary, Success, Danger, Warning, Info, Light, Dark, Link }
public enum Size { Default, ExtraSmall, Small, Medium, Large, ExtraLarge }
public enum ModalSize { Default, Small, Large, ExtraLarge, Fullscreen }
public enum ButtonType { Button, Submit, Reset, Link }
/// <summary>
/// Blazorise also has LazyLoad.
/// </summary>
public enum TabsMode { Default, LazyReload }
public enum AddonType { Body, Start, End }
public enum HeadingSize { Is1 = 1, Is2, Is3, Is4, Is5, Is6 }
