/// <summary>
/// SingleScene's third box (tag BALL3), with its own static move flags.
/// </summary>
public class BoxCtrl3 : SingleBoxCtrl<BoxCtrl3>
{
}
