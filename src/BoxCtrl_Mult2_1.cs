/// <summary>
/// MultiScene2's first box; its moves add to MapMult.mymovecount during rounds.
/// </summary>
public class BoxCtrl_Mult2_1 : MultBoxCtrl<BoxCtrl_Mult2_1>
{
}
