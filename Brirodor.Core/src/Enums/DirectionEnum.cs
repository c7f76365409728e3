/*
 * Four directions, Left, Right, Top and Bottom, numbered 0 to 3.
 */
namespace Brirodor.Core.Enums
{
    public enum DirectionEnum
    {
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3
    }
}
