/*
 * Contracts for accounts, animation clips and position animators, draggable callback data, the
 * client connection controller, component GUI state and visibility, sending parameter values,
 * scene controllers, and the base 3D GUI controller and mesh. Several controller interfaces
 * inherit syvelinIGui3dBaseController, which gives each of them an item, a text mesh, a z height
 * and an Update method. The interfaces refer to one another: a scene controller exposes its login
 * and client controllers, and a parameter controller holds a client controller.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One saved connection: host, credentials, a favorite flag, color values and an image kept as raw
/// bytes.
/// </summary>
public interface syvelinIAccount
{
	string name {get;set;}
	string host {get;set;}
	string user {get;set;}
	string password {get;set;}
	bool isFavorite {get;set;}
	string color {get;set;}
	string colorName {get;set;}
	byte[] image {get;set;}
}

/// <summary>
/// The properties have getters only, so callers cannot replace the lists, only use the instances
/// returned.
/// </summary>
public interface syvelinIAccounts
{
	IList<syvelinIAccount> favoriteAccounts {get;}
	IList<syvelinIAccount> accounts {get;}
	syvelinIAccount defaultAccount {get;}
}

/// <summary>
/// start and end are typed object, so the implementation decides what kind of value is animated;
/// Start takes an optional delay that defaults to 0.
/// </summary>
public interface syvelinIAnimationClip
{
	bool isRunning {get;}
	GameObject gameObject {get;}
	object userData {get;set;}
	syvelinAnimatorEase.EType easeType {get;set;}
	float duration {get;set;}
	float delta {get;set;}
	object start {get;set;}
	object end {get;set;}
	void Start(float delay = 0f);
	void Stop();
	void Destroy();
	syvelinOnAnimationClipCallback onStartCallback {get;set;}
	syvelinOnAnimationClipCallback onUpdateCallback {get;set;}
	syvelinOnAnimationClipCallback onEndCallback {get;set;}
}

/// <summary>
/// delta is read-only here, unlike in syvelinIAnimationClip, where it can be set.
/// </summary>
public interface syvelinIAnimatorBase
{
	syvelinIAnimatorPosition syvelinIAnimatorPosition {get;}
	syvelinOnAnimatorStart onStartCallback {get;set;}
	syvelinOnAnimatorUpdate onUpdateCallback {get;set;}
	syvelinOnAnimatorEnd onEndCallback {get;set;}
	syvelinAnimatorEase.EType easeType {get;set;}
	Transform transform {get;set;}
	float duration {get;set;}
	float delta {get;}
	void Start();
	void Stop();
}

/// <summary>
/// Adds Vector3 start and end to the base contract, which itself exposes a syvelinIAnimatorPosition
/// property.
/// </summary>
public interface syvelinIAnimatorPosition : syvelinIAnimatorBase
{
	Vector3 start {get;set;}
	Vector3 end {get;set;}
}

public interface syvelinIDraggableCallbacksInfo
{
	Vector3 prevPosition {get;}
	Vector3 position {get;}
	Vector3 offset {get;}
	Vector3 deltaFromOrigin {get;}
	Vector3 GetDeltaPosition();
}

/// <summary>
/// Every LoginStart parameter has a default, so it can be called with no arguments; LoginStop is
/// its counterpart. Separate colors can be set for the init, download, error and ok states.
/// </summary>
public interface syvelinIEdenClientController
{
	syvelin.Eden.DriverEve driver {get;}
	string beginAddress {get;set;}
	string logPrefix {get;set;}
	syvelinIGui3dButtonController view {get;}
	Vector3 size {get;set;}
	Color colorInit {get;set;}
	Color colorDownload {get;set;}
	Color colorError {get;set;}
	Color colorOk {get;set;}
	void LoginStart(string strHost = "demo.server.example", ushort usPort = 18000, string strUserName = "demouser", string strPassword = "DEMO_PASSWORD", string strName = "");
	void LoginStop();
	PtrEdenClientControllerOnResolveIP onResolveIP {get;set;}
}

/// <summary>
/// Hide and interactive modes are read-only properties that change only through SetHideMode and
/// SetInteractiveMode, each taking an optional parameter id and value; states are keyed by int and
/// components by string.
/// </summary>
public interface syvelinIEdenConponentGui
{
	List<syvelinEdenConponentGui.TextFormat> textFormats {get;}
	syvelinEEdenConponentGuiViewMode viewMode {get;set;}
	syvelinEEdenComponentGuiHideMode hideMode {get;}
	bool isHide {get;}
	void SetHideMode(syvelinEEdenComponentGuiHideMode eMode, uint prmID = 0, object prmValue = null);
	void SetHideData(uint prmID = 0, object prmValue = null);
	syvelinEEdenComponentGuiInteractiveMode interactiveMode {get;}
	bool isInteractive {get;}
	void SetInteractiveMode(syvelinEEdenComponentGuiInteractiveMode eMode, uint prmID = 0, object prmValue = null);
	void SetInteractiveData(uint prmID = 0, object prmValue = null);
	bool readOnly {get;set;}
	bool enableCircle {get;set;}
	object GetState(int id);
	void AddState(int id, object state);
	void AddCurrentStateAs(int id);
	GameObject GetComponent(string strId);
	void AddComponent(string strId, GameObject component);
	syvelinEdenConponentGuiViewCallback onViewCallback {get;set;}
}

/// <summary>
/// SendValue is overloaded for string, float, byte and byte array; waitingResponse cannot be set
/// from outside.
/// </summary>
public interface syvelinIEdenParameterController
{
	syvelinIEdenClientController edenDriver {get;set;}
	uint uid {get;set;}
	string tag {get;set;}
	bool withoutCache {get;set;}
	bool waitingResponse {get;}
	syvelinEdenParameterController.PtrOnData onDataCallback {get;set;}
	void SendValue(string value);
	void SendValue(float value);
	void SendValue(byte value);
	void SendValue(byte[] value);
}

public interface syvelinIEdenSceneController
{
	syvelinIGui3dLogin2Controller login {get;}
	syvelinIEdenClientController client {get;}
	bool autoConnect {get;set;}
	void ConnectFirstFavoriteLogin();
	void BuildDemoScene();
}

/// <summary>
/// StartBuild takes a client, a database path and a user; callbacks for build start, build end,
/// navigator change and logout can be set.
/// </summary>
public interface syvelinIEdenScenePlantController
{
	syvelinEdenScenePlantController.PtrOnNavigatorChangeCallback onNavigatorChangeCallback {get;set;}
	syvelinEdenScenePlantController.PtrOnStartBuildCallback onStartBuildCallback {get;set;}
	syvelinEdenScenePlantController.PtrOnEndBuildCallback onEndBuildCallback {get;set;}
	syvelinEdenScenePlantController.PtrOnLogoutCallback onLogoutCallback {get;set;}
	void StartBuild(syvelinIEdenClientController client, string strDbPath, string strUser);
	void StopBuild();
	void DispatchData(syvelin.Eden.IFrame iFrame);
	void RefreshValues();
	void Pause(bool bPause);
	void SetStateMode(string strMode);
}

public interface syvelinIGui3dAnchorPointController : syvelinIGui3dBaseController
{
	syvelinIGui3dNodeController node {get;set;}
	syvelinIGui3dAnchorPointController anchorSource {get;set;}
}

public interface syvelinIGui3dBarController : syvelinIGui3dBaseController
{
	syvelinIGui3dButtonController left {get;}
	syvelinIGui3dButtonController center {get;}
	syvelinIGui3dButtonController right {get;}
}

public interface syvelinIGui3dBarGraphController : syvelinIGui3dBaseController
{
	syvelinIGui3dMeshBarGraph meshBarGraph {get;}
	float min {get;set;}
	float max {get;set;}
	float value {get;set;}
}

/// <summary>
/// Shared base of the anchor point, bar, bar graph and keyboard item controllers.
/// </summary>
public interface syvelinIGui3dBaseController
{
	syvelinIGui3dItem item {get;}
	syvelinIGui3dMeshText text {get;}
	float zHeight {get;}
	void Update();
}

/// <summary>
/// uv and uv1 are separate UV arrays; a texture can come from a Texture2D, a webcam texture or a
/// render texture, each through its own property.
/// </summary>
public interface syvelinIGui3dBaseMesh
{
	GameObject gameObject {get;}
	Transform transform {get;}
	Vector3 size {get;set;}
	Vector3 scale {get;set;}
	bool isEmpty {get;set;}
	bool isTrasparent {get;set;}
	Color color {get;set;}
	Color alphaColor {get;set;}
	Color maskColor {get;set;}
	float maskColorWeight {get;set;}
	float transparency {get;set;}
	Texture2D texture {get;set;}
	WebCamTexture textureWebCam {get;set;}
	RenderTexture textureRender {get;set;}
	Vector2[] uv {get;set;}
	Vector2[] uv1 {get;set;}
	Vector2 textureSize {get;set;}
	Vector2 textureOffset {get;set;}
	Mesh mesh {get;}
	void RotateUV(float eulerAngle);
	void Update();
}
