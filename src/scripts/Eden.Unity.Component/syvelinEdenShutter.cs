// A shutter: its icon states are its values (close 1, stop 2, open 3), picked in a box as a combo's.
public class syvelinEdenShutter : syvelinEdenCombo
{
}
