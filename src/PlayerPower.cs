/// <summary>
/// The powers chosen in the menu. gamemanager reads them in StartGame and Update.
/// </summary>
public class PlayerPower
{
    public static bool Life;
    public static bool SlowMo;
    public static bool Eye;
    public static bool Beam;
    public static bool Skull;
    public static bool Ufo;
    public static bool Fire;
}
