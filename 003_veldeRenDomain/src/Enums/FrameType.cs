/*
 * Frame kinds, with 0 for no frame, then the green and red colors.
 */
namespace veldeRen.Domain.Enums;

public enum FrameType
{
    NoFrame = 0,
    ColorGreen = 1,
    ColorRed = 2
}
