/// <summary>
/// Enumerations for bar graph and chart layout, title bar and scroll bar modes, media seeking,
/// touch keyboard types, component GUI hide, interaction and view modes, and skin selection.
/// </summary>
public enum EBarGraphOrientation
{
	Horizontal, Vertical
}

public enum EBarGraphVisual
{
	/// <summary>
	/// Numbering starts at 1, so the default value 0 has no name.
	/// </summary>
	Square = 1,
	SquareIncrease = 2,
	SquareDecrease = 3,
	Circle = 4
}

public enum EChartOrientation
{
	Horizontal, Vertical
}

public enum EChartType
{
	Column, AreaLine, Line, MixedLine
}

public enum ELogin2TitelBarMode
{
	Normal, Back, Edit
}

public enum EScrollBarOrientation
{
	RightVertical, LeftVertical, BottomHorizontal, TopHorizontal
}

public enum SeekerValue
{
	prevPlay, prevStop, nextPlay, nextStop
}

internal enum StreamVideoType
{
	Mjepeg,
	/// <summary>
	/// Alias with the same underlying value as Mjepeg.
	/// </summary>
	Mjpg = Mjepeg
}

public enum TouchScreenKeyboardType
{
	Default,
	ASCIICapable,
	NumbersAndPunctuation,
	URL,
	NumberPad,
	PhonePad,
	NamePhonePad,
	EmailAddress
}

public enum syvelinEEdenComponentGuiHideMode
{
	Never, Always, Logic
}

public enum syvelinEEdenComponentGuiInteractiveMode
{
	Never, Always, Logic
}

public enum syvelinEEdenConponentGuiViewMode
{
	/// <summary>
	/// Widget is -1, below Classic, which is the 0 default.
	/// </summary>
	Widget = -1,
	Classic = 0,
	Modal = 1,
	TextOnly = 2,
	Hidden = 3,
	KeepOpened = 4,
	ClassicWithText = 5
}

public enum syvelinEGui3dSkinPro
{
	Unknown, Hiqoo, Eve, Quadera
}
