/// <summary>
/// Button matrix whose cells are Eve image controllers, each supplied by msTest.create_image
/// through the CreateButton override.
/// </summary>
public class syvelinGui3dEveRemoteControlButtonMatrixProController : syvelinGui3dEveMatrixProController<syvelinIGui3dEveImageProController>, syvelinIGui3dEveRemoteControlButtonMatrixProController
{
    protected override syvelinIGui3dEveImageProController CreateButton()
    {
        return msTest.create_image();
    }
}
