/*
 * Base controller interface plus one settable string, componentFlagPath.
 */
namespace syvelin.Unity.Gui
{
	public interface syvelinAbstractGui3dEveRowProController : syvelinIGui3dBaseController
	{
		string componentFlagPath { get; set; }
	}
}
