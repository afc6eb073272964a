/// <summary>
/// Third box of both multiplayer scenes; moves counted in MapMult.mymovecount.
/// </summary>
public class BoxCtrl_Mult2_3 : MultBoxCtrl<BoxCtrl_Mult2_3>
{
}
