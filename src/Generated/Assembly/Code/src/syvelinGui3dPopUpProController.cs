/*
 * Builds a pop-up that covers the main camera's view, made from a base button with a title bar, a
 * back arrow, an icon, a separator line and a non-scrolling list below the bar. onAwake must run
 * before any other member, because it creates the bar, meshes, list and line chart that every
 * other member reads. Screen and size changes on the base item call update_presentation, which
 * lays out every part again from the camera's world view. Layer and transparency changes are
 * copied to each part. Clicking the bar hides the pop-up layer and destroys the base game object,
 * and onDestroy calls onClosePopUp before it tears down the line chart and the base.
 */
using System;
using UnityEngine;

public class syvelinGui3dPopUpProController : syvelinIGui3dBaseController, syvelinIGui3dEvePopUpProController {
	private syvelinGui3dButtonProController _base  = new syvelinGui3dButtonProController();
	private syvelinIGui3dButtonProController _bar;
	private syvelinIGui3dListProController _list;
	
	private syvelinGui3dEvePopUpProEvent _onClosePopUp;
	private syvelinGui3dEvePopUpProEvent _onTimeExpiredCallback;
	
	private syvelinGui3dMeshChart _lines;
	private syvelinGui3dMesh _back;
	private syvelinGui3dMesh _icon;
	
	/// <summary>
	/// Local z of the base item, captured once in onAwake; zHeight adds it to the base controller's
	/// own zHeight.
	/// </summary>
	private float _zHeight;
	
	/// <summary>
	/// The two end points and colours of the separator line. The colours are set to white once in
	/// onAwake, and the points are rewritten on every layout pass.
	/// </summary>
	private Vector3[] _linesPoints = new Vector3[2];
	private Color[] _linesColors = new Color[2];
	
	/// <summary>
	/// Retorna o conteúdo do popUp.
	/// </summary>
	public syvelinIGui3dListProController list {
		get { return _list; }
	}
	
	/// <summary>
	/// retorna ou define se o popup e somente para conter um item.
	/// </summary>
	public bool oneItem {
		get { return _oneItem; }
		set { _oneItem = value; }
	}

	/// <summary>
	/// Defaults to true. While it is true, each layout pass stretches every list child to the
	/// list's full size and moves it to the list's origin.
	/// </summary>
	private bool _oneItem = true;
	
	/// <summary>
	/// Retorna ou define o callback que e chamado quando o popUp e fechado.
	/// </summary>
	public syvelinGui3dEvePopUpProEvent onClosePopUp {
		get { return _onClosePopUp; }
		set { _onClosePopUp = value; }
	}

	public syvelinGui3dEvePopUpProEvent onTimeExpiredCallback {
		get { return _onTimeExpiredCallback; }
		set { _onTimeExpiredCallback = value; }
	}
		
	/// <summary>
	/// Retorna ou define a textura do mesh de icone.
	/// </summary>
	public Texture2D iconTexture {
		get{ return _icon.texture; }
		set{ _icon.texture = value; _icon.Update(); }
	}
	
	public Color32 iconColor {
		get{ return (Color32)_icon.color; }
		set{ _icon.color = (Color)value;}
	}
	/// <summary>
	/// Retorna ou define o tamanho da textura do mesh de icone.
	/// </summary>
	public Vector2 iconTextureSize {
		get{ return _icon.textureSize; }
		set{ _icon.textureSize = value; _icon.Update(); }
	}
	
	/// <summary>
	/// Retorna ou define o deslocamento da textura do mesh de icone.
	/// </summary>
	public Vector2 iconTextureOffset {
		get{ return _icon.textureOffset; }
		set{  _icon.textureOffset = value; _icon.Update(); }
	}
	
	/// <summary>
	/// Retorna ou define o título do popUp.
	/// </summary>
	public string title {
		// The title is the bar's text, while label works on the base button's text, which is a
		// different mesh.
		get { return _bar.text.text; }
		set { _bar.text.text = value;  _bar.text.Update(); }
	}
	
	/// <summary>
	/// Retorna uma instância do item utilizado para controlar o mesh 3d principal de background do popUp.
	/// </summary>
	public syvelinIGui3dItem item {
		get { return _base.item; }
	}
	
	/// <summary>
	/// Retorna uma instância do item utilizado para controlar o mesh de texto 3d do popUp.
	/// </summary>
	public syvelinIGui3dMeshText text {
		get { return _base.text; }
	}
	
	public float zHeight {
		get {
			return _base.zHeight + _zHeight;
		}
	}
	
	/// <summary>
	/// Refreshes the base button first, then reapplies the whole layout.
	/// </summary>
	public void Update(){
		_base.Update();
		
		update_presentation();
	}
	
	public string label {
		get {
			return _base.text.text;
		}
		set {
			_base.text.text = value;
		}
	}

	public void onAwake( MonoBehaviour behaviour ){
		
		_base.onAwake( behaviour );

		_base.item.name = "popUp";
		// These handlers keep every part in step with the base item: screen and size changes
		// trigger a new layout, and layer and transparency changes are copied to each part.
		_base.item.onScreenChangedCallback += onScreenChanged;
		_base.item.onLayerChangedCallback += onLayerChanged ;
		_base.item.onSizeChangedCallback += onSizeChanged;	
		_base.item.onTransparencyCallback += onTransparencyChanged;

		_base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		// The vertical texture scale is 2 divided by the row height; for example, a row height of
		// 0.5 gives a scale of (1, 4).
		_base.item.mesh.textureSize = new Vector2( 1.0f, 2.0f/msUtility.CalculateHeightRow( 0.0f));
				
		_base.text.anchor = TextAnchor.MiddleLeft;
		_base.text.Update();
		
		_bar = syvelin.Unity.Gui.System.CreateButton();
		// Parenting the bar to the base makes it move with the pop-up. The back arrow, icon and
		// line are in turn parented to the bar.
		_bar.item.transform.parent = _base.item.transform;
		_bar.item.name = "bar";
		_bar.onGfxStateCallback += onGfxState;
		_bar.text.anchor = TextAnchor.MiddleLeft; 
		
		// The title's font size is 30% of one row's height.
		_bar.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.30f;
		_bar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
		_bar.item.mesh.color = Color.white;

		_bar.text.overflow = false;
		_bar.text.Update();
		
		GameObject back = new GameObject("arrowBack");
		back.transform.parent = _bar.item.transform;
		_back = new syvelinGui3dMesh();
		_back.Init( back );
		_back.gameObject.name = "backArrow";
		_back.color = Color.white;
		_back.texture = syvelin.Unity.Gui.System.skin.icons.texture;
		Vector4 uv = syvelin.Unity.Gui.System.skin.icons.Get( "arrow_right" );
		_back.textureSize	= new Vector2( uv.x, uv.y );
		_back.textureOffset = new Vector2( uv.z, uv.w );
		// The "arrow_right" icon is turned 180 degrees in UV space, so it is drawn facing the
		// other way.
		_back.RotateUV( 180.0f );
		_back.Update();
		
		// Clicking the title bar hides the pop-up layer and destroys the base game object.
		_bar.onClickedCallback = delegate(syvelinIGui3dButtonProController sender){
			syvelin.Unity.Gui.System.HideLayerPopUp();
			UnityEngine.Object.Destroy( _base.item.gameObject);
		};
		
		// Taken before the first layout pass, while the base item still has its starting z.
		_zHeight = _base.item.transform.localPosition.z;
		
		GameObject icon = new GameObject("icon");
		icon.transform.parent = _bar.item.transform;
		_icon = new syvelinGui3dMesh();
		_icon.Init( icon );
		_icon.gameObject.name = "icon";
		_icon.Update();
		
		
		_list = syvelin.Unity.Gui.System.CreateList();
		_list.item.transform.parent = _base.item.transform;
		// The list has no texture and a fully transparent colour, so the base background shows
		// through it. Its scroll bar is hidden, and scrolling is turned off.
		_list.item.mesh.texture = null;
		_list.item.mesh.color = new Color(0,0,0,0);
		_list.item.name = "List";
		_list.horizontal = false;
		_list.scrollBar.item.isActive = false;
		_list.outline = false;
		_list.centerItems = true;
		_list.scrollable = false;
		
		
		_lines = new syvelinGui3dMeshChart();
		_lines.Init();
		_lines.gameObject.name = "_lines";
		_lines.gameObject.transform.parent = _bar.item.transform;
		_lines.gameObject.transform.Rotate(0, 0, 90);
		_lines.eType = EChartType.MixedLine;
		_lines.color = Color.grey;
		
		for( int i = 0; i < _linesColors.Length; i++ ) {
			_linesColors[i] = Color.white;
			_linesPoints[i] = Vector3.zero;
		}
	}
	
	/// <summary>
	/// The close callback runs first, while every part still exists.
	/// </summary>
	public void onDestroy(){
		
		if( _onClosePopUp != null ){
			_onClosePopUp( this );
		}
		
		_lines.Term();
		_base.onDestroy();
	}
	
	private void onScreenChanged( float w, float h ){
		update_presentation();
	}
	
	/// <summary>
	/// The new layer is read from the object that changed and copied to every sub-mesh, so all
	/// parts share one layer.
	/// </summary>
	private void onLayerChanged( GameObject oObj, int previousLayer ){
		int oLayer = oObj.layer;
		_icon.gameObject.layer = oLayer;
		_lines.gameObject.layer = oLayer;		
		_base.item.layer = oLayer;
		_bar.item.layer = oLayer;
		_back.gameObject.layer = oLayer;
		_list.item.layer = oLayer;
	}
		
	private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ){
		update_presentation();
	}
	
	private void onTransparencyChanged( float transparency ){
		_icon.transparency = transparency;
		_lines.transparency = transparency;
		_base.item.transparency = transparency;
		_bar.item.transparency = transparency;
		_back.transparency = transparency ;
		_list.item.transparency = transparency;
	}
	
	private void onGfxState( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ){
	}
	
	/// <summary>
	/// The base fills the camera's world view, with its top-left corner at (worldViewMin.x,
	/// worldViewMax.y). The bar takes one row at the top, and the list fills the rest. For a 10 by
	/// 6 view with a row height of 1, the bar is 10 by 1 and the list is 10 by 5, placed at y = -1.
	/// </summary>
	private void update_presentation(){
		_base.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
		_base.item.transform.localPosition = new Vector3( syvelin.Unity.Gui.System.mainCamera.worldViewMin.x
												  		, syvelin.Unity.Gui.System.mainCamera.worldViewMax.y
												  		, _base.item.transform.localPosition.z);
		
		_bar.item.size = new Vector3( _base.item.size.x, msUtility.CalculateHeightRow( 0.0f ), _bar.item.size.z );
		// The z offsets of -0.01 and -0.001 place each child slightly in front of its parent.
		_bar.item.transform.localPosition = new Vector3( _bar.item.transform.localPosition.x, _bar.item.transform.localPosition.y, -0.01f );
		// The arrow is a quarter of a row wide and as tall as the title's text bounds. The y
		// offset centres it vertically within the bar.
		_back.size = new Vector3( msUtility.CalculateHeightRow( 0.0f ) / 4.0f, _bar.text.textBounds.size.y, 0.0f );
		_back.gameObject.transform.localPosition = new Vector3( 0, - ( _bar.item.size.y - _back.size.y ) / 2.0f, -0.001f );
		
		_icon.size = new Vector3( _bar.item.size.y * 0.75f , _bar.item.size.y * 0.75f , 0.0f );
		// The icon is a square whose sides are 75% of the bar height, right-aligned with a margin
		// of one eighth of a row. With a 10 by 1 bar and a row height of 1, the icon is 0.75 wide
		// and sits at x = 10 - 0.75 - 0.125 = 9.125 and y = -(1 - 0.75) / 2 = -0.125.
		_icon.gameObject.transform.localPosition = new Vector3( _bar.item.size.x - _icon.size.x - ( msUtility.CalculateHeightRow(0) / 8.0f ), -(_bar.item.size.y - _icon.size.y) / 2.0f , _bar.item.transform.localPosition.z - 0.001f );
		
		// The title text starts 1.2 arrow widths from the left, so it clears the arrow.
		_bar.text.offset = new Vector3( _back.size.x * 1.20f, 0, 0 );
		_bar.text.Update();
		_back.Update();
		_icon.Update();
		
		_list.item.size = new Vector3( _base.item.size.x, _base.item.size.y - _bar.item.size.y );
		_list.item.transform.localPosition = new Vector3( 0, -_bar.item.size.y, -0.001f );
		
		if( _oneItem ){
			foreach( syvelinIGui3dBaseController child in _list.children )	{
				child.item.size = _list.item.size;
				child.item.transform.localPosition = new Vector3( 0, 0, child.item.transform.localPosition.z );
			}
		}
		
		_list.Update();
		
		// The points are recomputed from the bar size on each pass, so the line follows the bar's
		// width and height.
		_linesPoints[0].x = 0.0f;
		_linesPoints[0].y = -_bar.item.size.y;

		_linesPoints[1].x = _bar.item.size.x;
		_linesPoints[1].y = -_bar.item.size.y;
		
		_lines.SetMixedLine( _linesPoints, _linesColors );
		
		_lines.Update();
		
		// The title container is narrowed by the icon's width.
		_bar.text.containerSize = new Vector3( _bar.item.size.x - _icon.size.x, _bar.item.size.y );
		_bar.text.Update();
	}
	

	void onBarClicked( syvelinIGui3dButtonProController sender ){
		syvelin.Unity.Gui.System.HideLayerPopUp();
		UnityEngine.Object.Destroy( _base.item.gameObject);
	}

}
