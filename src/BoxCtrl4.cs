/// <summary>
/// SingleScene's fourth box (tag BALL4), with its own static move flags.
/// </summary>
public class BoxCtrl4 : SingleBoxCtrl<BoxCtrl4>
{
}
