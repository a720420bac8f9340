#if !PROTOFLEX_CORE || PROTOFLEX_GUI

using System;
using syvelin;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;
using ArabicSupport;
using UnityEngine;


public partial class msSceneController
{
	void buildRowComponent(Base node, syvelinIGui3dBaseController item, ResourcesManager m_resources)
	{
		node.onValueChangeCallback = (sender, eChanger)=>
        {
            IPCamera camera = node as IPCamera;
        	switch(eChanger)
            {
                case EChanger.Model:
                   m_eve.DispatchNodeValue(sender);
                    break;
                case EChanger.Eve:
                    Debug.Log(camera.url);
                    break;
            }
        };
	}

	void buildRowComponent(Base node, syvelinIGui3dEveRowDropDownProController cnt, ResourcesManager m_resources)
	{
        Combo combo = node as Combo;
        cnt.onDropDownValueChangeCallback = (syvelinIGui3dDropDownProController sender) =>
        {
            combo.SetValue((byte)sender.selectedItem);  
        };
        node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
                    cnt.dropDown.selectedItem = combo.value;
                    cnt.dropDown.Update();
                    break;
            }
        };
        cnt.onClick = delegate(syvelinIGui3dEveRowProController sender)
        {
            _onClickedCallback(cnt, node);
        };
    }

	void buildRowComponent(Base node, syvelinIGui3dEveRowInfoColorProController cnt, ResourcesManager m_resources)
	{
		InfoColor infoColor = node as InfoColor;
        node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
                    if(infoColor.value == 0)
                        cnt.SetColor(new Color32(infoColor.color0.r, infoColor.color0.g, infoColor.color0.b, infoColor.color0.a));
                    else if(infoColor.value == 1)
                        cnt.SetColor(new Color32(infoColor.color1.r, infoColor.color1.g, infoColor.color1.b, infoColor.color1.a));
                    break;
            }
        };
        cnt.onClick = delegate(syvelinIGui3dEveRowProController sender)
        {
            _onClickedCallback(cnt, node);
        };
	}

	void buildRowComponent(Base node, syvelinIGui3dEveRowInfoColorTextProController cnt, ResourcesManager m_resources)
	{
        InfoText infoText = node as InfoText;
        node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
					if (infoText.value == 0)
					{
						cnt.SetColor(new Color32(infoText.color0.r, infoText.color0.g, infoText.color0.b, infoText.color0.a));
						cnt.SetText(infoText.text0);
					}
					else if (infoText.value == 1)
					{
						cnt.SetColor(new Color32(infoText.color1.r, infoText.color1.g, infoText.color1.b, infoText.color1.a));
						cnt.SetText(infoText.text1);
					}
					break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
    }
    

    void buildRowComponent(Base node, syvelinIGui3dEveRowInfoProController cnt, ResourcesManager m_resources)
	{
        Info info = node as Info;
        node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    break;
                case EChanger.Eve:
                    cnt.SetValue(info.value);
                    break;
            }
        };
        cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
        {
            _onClickedCallback(cnt, node);
        };
	}

	void buildRowComponent(Base node, syvelinIGui3dEveRowLockProController cnt, ResourcesManager m_resources)
	{
		Lock lockGraph = node as Lock;
        cnt.onSwitchCallback = delegate (syvelinIGui3dEveRowLockProController sender)
        {
            if (sender.GetValue()){
                lockGraph.SetValue(1);
            }
            else{
                lockGraph.SetValue(0);
            }
        };
        node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
					if (lockGraph.value == 0)
					{
						cnt.SetValue(false);
					}
					else if (lockGraph.value == 1)
					{
						cnt.SetValue(true);
					}
					break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
	}

	void buildRowComponent(Base node, syvelinIGui3dEveRowPulseProController cnt, ResourcesManager m_resources)
	{
		Pulse pulse = node as Pulse;
        cnt.onSwitchCallback = delegate (syvelinIGui3dEveRowPulseProController sender)
        {
            if (cnt.GetValue()){
                pulse.SetValue(1);
            }
            else{
                pulse.SetValue(0);
            }
        };
        node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
					if (pulse.value == 0)
					{
						cnt.SetValue(false);
					}
					else if (pulse.value == 1)
					{
						cnt.SetValue(true);
					}
					break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
	}

	void buildRowComponent(Base node, syvelinIGui3dEveRowScenarioProController cnt, ResourcesManager m_resources)
	{
		Scenario scenario = node as Scenario;
        cnt.onSwitchCallback = delegate (syvelinIGui3dEveRowScenarioProController sender)
        {
            if (sender.GetValue()){
                scenario.SetValue(1);
            }
            else{
                scenario.SetValue(0);
            }
        };
        node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
					if (scenario.value == 0)
					{
						cnt.SetValue(false);
					}
					else if (scenario.value == 1)
					{
						cnt.SetValue(true);
					}
					break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
	}

	void buildRowComponent(Base node, syvelinIGui3dEveRowSeekerProController cnt, ResourcesManager m_resources)
	{
		Seeker seeker = node as Seeker;
        cnt.onPointerClickIncButtonCallback = delegate(syvelinIGui3dEveRowSeekerProController sender, SeekerValue value)
        {
            if (value == SeekerValue.nextPlay)
            {
                seeker.SetValue(ESeekerValue.NextPlay);
            }
            else if (value == SeekerValue.prevPlay)
            {
                seeker.SetValue(ESeekerValue.PrevPlay);
            }
        };
		node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
					if (seeker.value == ESeekerValue.NextStop)
					{
						cnt.SetValue(SeekerValue.nextStop);
					}
					else if (seeker.value == ESeekerValue.PrevStop)
					{
						cnt.SetValue(SeekerValue.prevStop);
					}
					else if (seeker.value == ESeekerValue.NextPlay)
					{
						cnt.SetValue(SeekerValue.nextPlay);
					}
					else if (seeker.value == ESeekerValue.PrevPlay)
					{
						cnt.SetValue(SeekerValue.prevPlay);
					}
                    break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
	}

	void buildRowComponent(Base node, syvelinIGui3dEveRowShutterProController cnt, ResourcesManager m_resources)
	{
		Shutter shutter = node as Shutter;
        cnt.onShutterChangeCallback = delegate(syvelinIGui3dEveRowShutterProController sender)
        {
            int value = sender.GetValue();
			if (value == 1)
			{
				shutter.SetValue(EShutterValue.Close);
			}
			else if (value == 2)
			{
				shutter.SetValue(EShutterValue.Stop);
			}
			else if (value == 3)
			{
				shutter.SetValue(EShutterValue.Open);
			}
        };
		node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
					if (shutter.value == EShutterValue.Close)
					{
						cnt.SetValue(1);//close
					}
					else if (shutter.value == EShutterValue.Open)
					{
						cnt.SetValue(3);//open
					}
					else if (shutter.value == EShutterValue.Stop)
					{
						cnt.SetValue(2);//stop
					}
					break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
	}

	void buildRowComponent(Base node, syvelinIGui3dEveRowSliderProController cnt, ResourcesManager m_resources)
	{
		Slider slider = node as Slider;
        cnt.onSlideChangeCallback = delegate (syvelinIGui3dButtonProController sender)
        {
            slider.SetValue(cnt.slider.value);
        };
		node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
                    cnt.slider.SetValue(slider.value);
                    break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
	}

	void buildRowComponent(Base node, syvelinIGui3dEveRowSwitchProController cnt, ResourcesManager m_resources)
	{
		Switch switchGraph = node as Switch;
        cnt.onSwitchCallback = delegate (syvelinIGui3dEveRowSwitchProController sender)
        {
        	bool value = sender.GetValue();
			if (value)
			{
				switchGraph.SetValue(1);
			}
			else
			{
				switchGraph.SetValue(0);
			}
        };
		node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
					if (switchGraph.value == 0)
					{
						cnt.SetValue(false);
					}
					else if (switchGraph.value == 1)
					{
						cnt.SetValue(true);
					}
					break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
	}

	void buildThermostatRowComponent(Base node, syvelinIGui3dEveRowTunerProController cnt, ResourcesManager m_resources)
	{
		Thermostat thermostat = node as Thermostat;
        cnt.onTunerChangeCallback = delegate (syvelinIGui3dEveRowTunerProController sender)
        {
            thermostat.SetValue(sender.GetValue());
        };
		node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
					// 화씨, 섭씨에 따른 값 변경
					if (msUtility.UseFahrenheit)
					{
						cnt.SetValue(msUtility.RoundWithStep(msUtility.temperatureUnit(thermostat.value), thermostat.step, 6) + "°F");
                    }
					else
					{
						cnt.SetValue(msUtility.RoundWithStep(thermostat.value, thermostat.step, 6) + "°C");
                    }
                    break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
	}

	void buildRowComponent(Base node, syvelinIGui3dEveRowTunerProController cnt, ResourcesManager m_resources)
	{
		Tuner tuner = node as Tuner;
        cnt.onTunerChangeCallback = delegate (syvelinIGui3dEveRowTunerProController sender)
        {
        	tuner.SetValue(sender.GetValue());
        };
		node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
					cnt.SetValue(msUtility.RoundWithStep(tuner.value, tuner.step, tuner.digits) + tuner.suffix);
					break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
	}

	void buildRowComponent(Base node, syvelinIGui3dEveChronothermostatRowProController cnt, ResourcesManager m_resources)
	{
		TimedThermostat chronothermostat = node as TimedThermostat;
		syvelinIGui3dEveChronothermostatProController ChronothermostatPopUp = null;
		bool chronoPopUpHandlerAdded = false;
		cnt.onStateChangeCallback = delegate(syvelinIGui3dEveChronothermostatRowProController sender)
		{
			if(sender.getValue())
			{
				chronothermostat.SetValue(1);
			}
			else
			{
				chronothermostat.SetValue(0);
			}
		};
		cnt.onClickSettingCallback = delegate(syvelinIGui3dEveChronothermostatRowProController sender)
		{
            popup = msTest.create_popUp();
            popup.iconTexture = m_resources.GetTexture2D(selectedIcon.srcId);
            if(selectedIcon.enableColors)
            {
                popup.iconColor = new Color32(selectedIcon.color.r, selectedIcon.color.g, selectedIcon.color.b, selectedIcon.color.a);
            }
            else
            {
                popup.iconColor = Color.white;
            }
            popup.iconTextureOffset = new Vector2(selectedIcon.textureTransform.offset[0], selectedIcon.textureTransform.offset[1]);
            popup.iconTextureSize = new Vector2(selectedIcon.textureTransform.size[0], selectedIcon.textureTransform.size[1]);
            popup.title = chronothermostat.name;
			//chronothermostat list popup 정의
			ChronothermostatPopUp = msTest.create_eveChronothermostat(popup.title);
            ChronothermostatPopUp.item.size = new Vector3(popup.item.size.x, popup.item.size.y - msUtility.CalculateHeightRow(0));
            ChronothermostatPopUp.item.transform.localPosition = new Vector3(popup.item.transform.localPosition.x, popup.item.transform.localPosition.y - msUtility.CalculateHeightRow(0), popup.item.transform.localPosition.z - 0.001f);
            popup.list.AddItem(ChronothermostatPopUp, null);
            ChronothermostatPopUp.valueMin = chronothermostat.min;
            ChronothermostatPopUp.valueMax = chronothermostat.max;
            ChronothermostatPopUp.valueStep = chronothermostat.step;
            if (chronothermostat.mode == 0)
			{
				ChronothermostatPopUp.SetValue(false);
			}
			else if (chronothermostat.mode == 1)
			{
				ChronothermostatPopUp.SetValue(true);
			}
            ChronothermostatPopUp.SetValue(chronothermostat.temperatures);
            syvelin.Unity.Gui.System.ShowLayerPopUp(popup);
			popup.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController s)
			{
				ChronothermostatPopUp.onTemperatureChangeCallback = null;
				ChronothermostatPopUp.onTemperaturesChangeCallback = null;
				ChronothermostatPopUp.onStateChangeCallback = null;
				ChronothermostatPopUp = null;
				if (chronothermostat.mode == 0)
				{
					cnt.setValue(false);
				}
				else if (chronothermostat.mode == 1)
				{
					cnt.setValue(true);
				}
			};
			ChronothermostatPopUp.onStateChangeCallback = delegate (syvelinIGui3dEveChronothermostatProController chronoPopUp)
            {
                if (chronoPopUp.GetStateValue())
                {
                    chronothermostat.SetValue(1);
                }
                else
                {
                    chronothermostat.SetValue(0);
                }
            };
            ChronothermostatPopUp.onTemperatureChangeCallback = delegate (syvelinIGui3dEveChronothermostatProController send, int day, int hour, float value)
            {
                chronothermostat.SetValue(day, hour, value);
            };
            ChronothermostatPopUp.onTemperaturesChangeCallback = delegate (syvelinIGui3dEveChronothermostatProController chronoPopUp)
            {
                chronothermostat.SetValue(chronoPopUp.GetTemperaturesValue());
            };
            if (chronoPopUpHandlerAdded)
            {
                return;
            }
            chronoPopUpHandlerAdded = true;
            chronothermostat.onValueChangeCallback += delegate (Base senders, EChanger eChanger)
            {
                TimedThermostat ch = node as TimedThermostat;
                switch (eChanger)
                {
                    case EChanger.Eve:
                        if (ChronothermostatPopUp != null)
                        {
                            ChronothermostatPopUp.SetValue(ch.temperatures);
                            if (ch.mode == 0)
                            {
                                ChronothermostatPopUp.SetValue(false);
                            }
                            else
                            {
                                ChronothermostatPopUp.SetValue(true);
                            }
                        }
                        break;
                }
            };
		};
		node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
                    if (chronothermostat.mode == 0)
					{
						cnt.setValue(false);
					}
					else
					{
						cnt.setValue(true);
					}
					break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
	}

// This overload drives a gradation RGB picker (onRGBChange, onSlideZoomIn, onArrowClicked, RGBGradation...) and an
// RGBLight with intensity and color that the project does not hold: RGB rows are wired by construct_rgbLight.
#if EVE_RGB_GRADATION_PICKER
    void buildRowComponent(Base node, syvelinIGui3dEveRGBRowProController cnt, ResourcesManager m_resources)
	{	
        RGBLight rgb = node as RGBLight;
        bool popUpisClose = false;
        syvelinIGui3dEveRGBProController rgbPopUp = null;
        cnt.onPopUpClickCallback = delegate (syvelinIGui3dEveRGBRowProController row)
        {
            popup = msTest.create_popUp();
            popup.iconTexture = m_resources.GetTexture2D(selectedIcon.srcId);
            if (selectedIcon.enableColors)
            {
                popup.iconColor = new Color32(selectedIcon.color.r, selectedIcon.color.g, selectedIcon.color.b, selectedIcon.color.a);
            }
            else
            {
                popup.iconColor = Color.white;
            }
            popup.iconTextureOffset = new Vector2(selectedIcon.textureTransform.offset[0], selectedIcon.textureTransform.offset[1]);
            popup.iconTextureSize = new Vector2(selectedIcon.textureTransform.size[0], selectedIcon.textureTransform.size[1]);
            popup.title = rgb.name;      
            rgbPopUp = msTest.create_color(rgb.name);
            rgbPopUp.item.size = new Vector3(popup.item.size.x, popup.item.size.y - msUtility.CalculateHeightRow(0));
            rgbPopUp.item.transform.localPosition = new Vector3(popup.item.transform.localPosition.x, popup.item.transform.localPosition.y - msUtility.CalculateHeightRow(0), popup.item.transform.localPosition.z - 0.001f);
            popup.list.AddItem(rgbPopUp, null);
            rgbPopUp.onRGBChange = delegate (syvelinIGui3dEveRGBProController sender, byte r, byte g, byte b, byte a)
            {
                rgb.SetValue(r, g, b, a, rgb.intensity);
                byte intensity = (byte)(percentageValueToIntensityValue((float)rgb.intensity));
                Color32 RGBcolor = intensityValueToColor32Value(intensity, rgb.color);
                popup.iconColor = RGBcolor;
                popup.Update();
                cnt.Update();
            };
            rgbPopUp.onSlideZoomIn = delegate (syvelinIGui3dEveRGBProController sender)
            {
                sender.slider.size = new Vector3(60, sender.slider.size.y);
                sender.gradation.item.size = new Vector3(60, sender.gradation.item.size.y);
                sender.Update();
            };
            rgbPopUp.onSlideZoomOut = delegate (syvelinIGui3dEveRGBProController sender)
            {
                sender.slider.size = new Vector3(50, sender.slider.size.y);
                sender.gradation.item.size = new Vector3(50, sender.gradation.item.size.y);
                sender.Update();
            };
            rgbPopUp.onSlideSelected = delegate (syvelinIGui3dEveRGBProController sender)
            {
                cnt.rightArrow.item.color = new Color32(0xbb, 0xbb, 0xbb, 255);
                cnt.rightArrow.Update();
                syvelinScroller _scroller = sender._scroller;
                if (_scroller != null)
                {
                    _scroller.onTouchBeginCallback = delegate (syvelinScroller sen, int index, Vector2 position)
                    {
                        if (sender.slider.syvelinGetWorldBounds().Contains(position) && !sender.isDisable)
                        {
                            syvelinTouch touch = syvelinInput.device.GetTouch(index) as syvelinTouch;
                            if (touch != null && touch.touchDistance.magnitude <= syvelinInput.device.tapMaxDistanceGui)
                            {
                                byte absByteValue = (byte)Mathf.Abs(128 - 128 * sender.sliderValue * 2);
                                byte equalizer = 0;
                                if ((byte)sender.sliderValue < 0.5f)
                                {
                                    equalizer = (byte)(absByteValue);
                                }
                                else
                                {
                                    equalizer = (byte)(absByteValue - (absByteValue + absByteValue));
                                }
                                Color32 RGBcolor = new Color32(0, 0, 0, 0);
                                switch (sender.currentGradation)
                                {
                                    case RGBGradation.red:
                                        RGBcolor = new Color32(255, (byte)((0xff * sender.sliderValue) + equalizer), (byte)((0xff * sender.sliderValue) + equalizer), 255);
                                        break;
                                    case RGBGradation.orange:
                                        RGBcolor = new Color32(255, (byte)((0x9f * sender.sliderValue) + equalizer), (byte)((0x5f * sender.sliderValue) + equalizer), 255);
                                        break;
                                    case RGBGradation.yellow:
                                        RGBcolor = new Color32(255, 255, (byte)((0xc0 * sender.sliderValue) + equalizer), 255);
                                        break;
                                    case RGBGradation.green:
                                        RGBcolor = new Color32((byte)((0xff * sender.sliderValue) + equalizer), 255, (byte)((0xff * sender.sliderValue) + equalizer), 255);
                                        break;
                                    case RGBGradation.skyBlue:
                                        RGBcolor = new Color32((byte)((0x80 * sender.sliderValue) + equalizer), (byte)((0xee * sender.sliderValue) + equalizer), 255, 255);
                                        break;
                                    case RGBGradation.blue:
                                        RGBcolor = new Color32((byte)((0x90 * sender.sliderValue) + equalizer), (byte)((0x90 * sender.sliderValue) + equalizer), 255, 255);
                                        break;
                                    case RGBGradation.purple:
                                        RGBcolor = new Color32((byte)((0x9f * sender.sliderValue) + equalizer), (byte)((0xa0 * sender.sliderValue) + equalizer), 255, 255);
                                        break;
                                }
                                sender.bringColorFromSlider(RGBcolor);
                            }
                        }
                        return false;
                    };
                }
            };
            rgbPopUp.onArrowClicked = delegate (syvelinIGui3dEveRGBProController sender)
            {
                if (!sender.isDisable)
                    switch (sender.currentGradation)
                    {
                        case RGBGradation.red:
                            sender.onGradationSelected(RGBGradation.orange);
                            break;
                        case RGBGradation.orange:
                            sender.onGradationSelected(RGBGradation.yellow);
                            break;
                        case RGBGradation.yellow:
                            sender.onGradationSelected(RGBGradation.green);
                            break;
                        case RGBGradation.green:
                            sender.onGradationSelected(RGBGradation.skyBlue);
                            break;
                        case RGBGradation.skyBlue:
                            sender.onGradationSelected(RGBGradation.blue);
                            break;
                        case RGBGradation.blue:
                            sender.onGradationSelected(RGBGradation.purple);
                            break;
                        case RGBGradation.purple:
                            sender.onGradationSelected(RGBGradation.red);
                            break;
                    }
            };
            rgbPopUp.onSlideEntered = delegate (syvelinIGui3dEveRGBProController sender)
            {
                sender.Update();
            };
            rgbPopUp.onChangeUnselected = delegate (syvelinIGui3dEveRGBProController sender)
            {
            };
            rgbPopUp.onIntensityChange = delegate (syvelinIGui3dEveRGBProController sender, float percentageValue)
            {
                rgb.intensity = (byte)percentageValueToIntensityValue(percentageValue);
                byte intensity = (byte)(percentageValueToIntensityValue(percentageValue));
                Color32 RGBcolor = intensityValueToColor32Value(intensity, rgb.color);
                popup.iconColor = RGBcolor;
                syvelin.Unity.Gui.System.ShowLayerPopUp(popup);
                popup.Update();
                cnt.Update();
            };
            rgb.onValueChangeCallback += (Base senders, EChanger eChanger) =>
            {
                RGBLight light = node as RGBLight;
                switch (eChanger)
                {
                    case EChanger.Model:
                        m_eve.DispatchNodeValue(senders);
                        break;
                    case EChanger.Eve:
                        if (rgbPopUp != null)
                        {
                            byte intensity = (byte)(percentageValueToIntensityValue((float)light.intensity));
                            Color32 RGBcolor = intensityValueToColor32Value(intensity, light.color);
                            popup.iconColor = RGBcolor;
                            rgbPopUp.setSliderValue(light.color);
                        }
                        break;
                }
            };
            popup.onClosePopUp = delegate (syvelinIGui3dEvePopUpProController s)
            {
                popUpisClose = false;
            };
            if (!popUpisClose)
            {
                popUpisClose = true;
                syvelin.Unity.Gui.System.ShowLayerPopUp(popup);
            }            
        };
        node.onValueChangeCallback = (sender, eChanger) =>
        {
            switch (eChanger)
            {
                case EChanger.Model:
                    m_eve.DispatchNodeValue(sender);
                    cnt.isFeedbackBarVisible = true;
                    break;
                case EChanger.Eve:
                    cnt.isFeedbackBarVisible = false;
					if (rgb.value == 0)
					{
						byte intensity = (byte)intensityByteValueToIntensityValue(rgb.intensity);
						Color32 RGBcolor = intensityValueToColor32Value(intensity, rgb.color);
						cnt.SetColor(RGBcolor);
					}
					else if (rgb.value == 1)
					{
						byte intensity = (byte)intensityByteValueToIntensityValue(rgb.intensity);
						Color32 RGBcolor = intensityValueToColor32Value(intensity, rgb.color);
						cnt.SetColor(RGBcolor);
					}
					break;
			}
		};
		cnt.onClick = delegate (syvelinIGui3dEveRowProController sender)
		{
			_onClickedCallback(cnt, node);
		};
	}
#endif

    #region custom logic
    float percentageValueToIntensityValue(float value)
    {
        return value * 255 * 0.01f;
    }

    byte intensityByteValueToIntensityValue(byte value)
    {
        return value;
    }
    float percentageValueToColorValue(float colorValue, float percentageValue)
    {
        return colorValue * percentageValue * 0.01f;
    }

    float intensityValueToColorValue(float intensityValue, float colorValue)
    {
        return colorValue * intensityValue * 0.01f;
    }

    Color32 intensityValueToColor32Value(byte intensityValue, Color32 colorValue)
    {
        byte red = (byte)(intensityValue * (float)colorValue.r * 0.00392156899999999992867271380205101729929447174072265625f);
        byte green = (byte)(intensityValue * (float)colorValue.g * 0.00392156899999999992867271380205101729929447174072265625f);
        byte blue = (byte)(intensityValue * (float)colorValue.b * 0.00392156899999999992867271380205101729929447174072265625f);
        Color32 RGBcolor = new Color32(red, green, blue, 0xff);
        return RGBcolor;
    }

    #endregion
}
#endif
