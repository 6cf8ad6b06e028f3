/*
 * Declares two event signatures whose handlers receive only the raising object.
 */
namespace WinJalridorLib
{
    public delegate void WinDataValueChangeEventHandler(object source);
    public delegate void WinValorValueChangeEventHandler(object source);
}
