/*
 * Carries one waiting-line count as a get/set property over a private field, reading 0 until set.
 */
namespace CloudRenderWindows.Model;

public class WaitNumDto
{
    private int _waiting_line_num;

    public int waiting_line_num
    {
        get
        {
            return _waiting_line_num;
        }
        set
        {
            _waiting_line_num = value;
        }
    }
}
