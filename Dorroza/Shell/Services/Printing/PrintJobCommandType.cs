namespace Dorroza.Shell.Services.Printing;

/// <summary>
/// The kind of a print job command. Declared from its callers: the members they use.
/// </summary>
public enum PrintJobCommandType
{
    BarCode,
    Bold,
    Bottom,
    BottomLineCount,
    Center,
    CenterRightLine,
    CenteredLine,
    Cut,
    DoubleHeight,
    DoubleWidth,
    FilledLine,
    FontB,
    Height,
    Image,
    Justify,
    LeftAndRightLine,
    LeftCenterLine,
    LeftCenterRightLine,
    LeftLine,
    LineFeed,
    Orientation,
    QRCode,
    Red,
    Reverse,
    RightLine,
    Separation,
    Text,
    Width,
    Wrap
}
