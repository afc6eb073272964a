/// <summary>
/// SingleScene's first box (tag BALL), with its own static move flags.
/// </summary>
public class BoxCtrl : SingleBoxCtrl<BoxCtrl>
{
}
