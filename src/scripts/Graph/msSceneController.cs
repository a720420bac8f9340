#if !PROTOFLEX_CORE || PROTOFLEX_GUI

using System.Collections.Generic;
using syvelin;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;
using UnityEngine;

public partial class msSceneController
{
	public void Clean()
	{
        InitDictionary();
        if (popup != null)
        {
            syvelin.Unity.Gui.System.HideLayerPopUp();
            GameObject.Destroy(popup.item.gameObject);
            popup = null;
        }
        if (mainList != null)
        {
            GameObject.Destroy(mainList.item.gameObject);
        }
        if (tabList != null)
        {
            GameObject.Destroy(tabList.item.gameObject);
        }
        if (rowList != null)
        {
            GameObject.Destroy(rowList.item.gameObject);
        }
        mainList = null;
        tabList = null;
        rowList = null;
        prevModel = null;
        MediaStreamManager.Clean();
	}

	void buildMainList(Base model, ResourcesManager m_resources)
	{
        int i;
        for (i = 0; i < model.children.Count; i++)
		{
			Base child = model.children[i] as Base;
            syvelinIGui3dBaseController item = child.eType == EType.MainBar ? CreateGfxComponent(child, m_resources) : null;
            if (item != null)
            {
                if (child.eType == EType.MainBar)
                {
					mainList.AddItem(item);
				}
			}
		}
		mainList.Update();
	}

	void buildTabList(Base model, ResourcesManager m_resources)
	{
        int i;
        for (i = 0; i < model.children.Count; i++)
		{
			Base child = model.children[i] as Base;
            syvelinIGui3dBaseController item = child.eType == EType.TabBar ? CreateGfxComponent(child, m_resources) : null;
            if (item != null)
            {
                if (child.eType == EType.TabBar)
                {
					tabList.AddItem(item);
				}
			}
		}
	}

	void buildRowList(Base model, ResourcesManager m_resources)
	{
        int i;
		List<ColorPreset> colorPresets = model.scene.colorPresets;
        if(colorPresets != null)
        {
		    for(i = 0; i < colorPresets.Count; i++)
		    {
		    	colorPresets[i].onValueChangeCallback = null;
		    }
		}
		for (i = 0; i < model.children.Count; i++)
		{
			Base child = model.children[i] as Base;
			if (child.eType != EType.TabBar && child.eType != EType.MainBar)
            {
                syvelinIGui3dBaseController item = CreateGfxComponent(child, m_resources);
                if (item != null)
                {
					rowList.AddItem(item);
				}
			}
		}
		rowList.Update();
	}

	void buildSingleComponent(Base node, ResourcesManager m_resources)
	{
		PopulateList(node.parent as Base, m_resources);
	}

	void CreateSafeButton()
	{
		if(_safeButton == null)
		{
			_safeButton = syvelin.Unity.Gui.System.CreateButton();
	        _safeButton.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
	        _safeButton.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
	        _safeButton.item.transform.localPosition = new Vector3(_safeButton.item.transform.localPosition.x, _safeButton.item.transform.localPosition.y, -0.05f);
	        _safeButton.item.name = "safeButton";
	        _safeButton.text.text = string.Empty;
	        _safeButton.text.Update();
	        _safeButton.item.mesh.texture = null;
	        _safeButton.item.mesh.color = new Color32(0, 0, 0, 0);
	        _safeButton.item.mesh.Update();
	        _safeButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
	        _safeButton.item.onScreenChangedCallback = delegate (float w, float h)
			{
				if(_safeButton != null)
				{
					_safeButton.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
	        		_safeButton.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				}
			};
		}
	}

	void DestroySafeButton()
	{
		if(_safeButton != null)
		{
			GameObject.Destroy(_safeButton.item.gameObject);
			_safeButton = null;
		}
	}
}
#endif
