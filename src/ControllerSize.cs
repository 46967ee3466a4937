/// <summary>
/// Public integer constants keyed T3X3 through T7X7, grouped by class; ControllerSize values fall
/// as the key grows, from 164 down to 70, and ChangeEnemySpeed instead holds a start, two UNTIL
/// values and an end.
/// </summary>
public class ControllerSize
{
    public const int T3X3 = 164;
    public const int T4X4 = 124;
    public const int T5X5 = 98;
    public const int T6X6 = 82;
    public const int T7X7 = 70;
}

/// <summary>
/// Each key has a MIN and a MAX, and both rise with the key, from 2 and 6 at T3X3 to 10 and 34 at
/// T7X7.
/// </summary>
public class AdditionBlockCount
{
	public const int T3X3_MIN = 2;
	public const int T3X3_MAX = 6;
	
	public const int T4X4_MIN = 4;
	public const int T4X4_MAX = 11;
	
	public const int T5X5_MIN = 6;
	public const int T5X5_MAX = 17;
	
	public const int T6X6_MIN = 8;
	public const int T6X6_MAX = 25;
	
	public const int T7X7_MIN = 10;
	public const int T7X7_MAX = 34;
}

public class ChangeEnemySpeed
{
	public const int STARTSPEED = 5;
	public const int UNTIL_PER10 = 10;
	public const int UNTIL_PER30 = 20;
	public const int ENDSPEED = 25;
}

/// <summary>
/// Values rise with the key, from 2100 at T3X3 to 23100 at T7X7.
/// </summary>
public class StagePassScore
{
	public const int T3X3 = 2100;
	public const int T4X4 = 5250;
	public const int T5X5 = 9660;
	public const int T6X6 = 15554;
	public const int T7X7 = 23100;
}
