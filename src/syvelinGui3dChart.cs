/*
 * Unity component for a 3D chart that sets up its controller in Awake, releases it in OnDestroy,
 * and offers a scale-in coroutine plus private demo routines that fill the chart with sample data.
 * Each demo sets min, max, background color and chart type, hands the data to meshChart, then
 * calls meshChart.Update followed by the controller's Update. Column data is laid out per bar with
 * a step count, width and spacing, and each step has a size and a color.
 */
using sysrand = System.Random;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class syvelinGui3dChart : MonoBehaviour {
    private syvelinGui3dChartController _controller = new syvelinGui3dChartController();

    public syvelinIGui3dChartController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    /// called when gameObject is instantiated or enabled
    private void Awake() {
        useGUILayout = false;
        _controller.onAwake(gameObject);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    // init values for the gameObject (called after Awake of all instatiated objects)
    private void Start () {
		
	}

    // game logic
    private void Update() {

    }

    /// In "OnEnable()", you can do something when the object is actived.
    private void OnEnable() {
		
	}

	/// In "OnDisable()", you can do something when the object is inactived.
	private void OnDisable() {
	}

    // show animation
    private IEnumerator co_show()
    {
        // Grows the chart from scale 0 to 1 over fadeTime seconds; if fadeTime is 0 the loop body
        // never runs, which also keeps the division below from dividing by zero.
        float time = 0;
        while (time < syvelinGui3dSystem.fadeTime)
        {
            time += Time.deltaTime;

            // Normalised progress, e.g. fadeTime 0.5 and time 0.25 give delta 0.5; on the last
            // frame delta can pass 1, and Mathf.Lerp clamps its third argument to 0..1, so scale
            // stays within 0..1.
            float delta = time / syvelinGui3dSystem.fadeTime;
            _controller.scale = Mathf.Lerp(0, 1, syvelinAnimatorEase.OutExpo(0f, 1, delta));
            _controller.Update();
            yield return null;
        }

        // Set to exactly 1 after the loop so the final size does not depend on where the last
        // frame's time fell.
        _controller.scale = 1;
        _controller.Update();
        yield return null;
    }

    private void demo_load_column_json()
    {
        // Every number here is a JSON string read back with AsFloat; 15 bars, each 0.1 wide, with
        // spacing from 0.01 to 0.15 and three steps whose third size grows by 0.1 per bar.
        string data = "{"
        + "\t\"name\":\"Random from file\","
        + "\t\"type\":\"column\","
        + "\t\"min\":\"0\",\t\"max\":\"2\","
        + "\t\"rgba\":\"FF00FF22\","
        + "\t\"bars\":["
        + "\t  { \"w\":\"0.1\", \"s\":\"0.01\" , \"steps\":[ \"0.1\",\"0.01\",\"0.1\" ], \"rgba\":[ \"FF0000FF\",\"00FF00FF\",\"0000FFFF\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.02\" , \"steps\":[ \"0.1\",\"0.02\",\"0.2\" ], \"rgba\":[ \"FF0000EE\",\"00FF00EE\",\"0000FFEE\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.03\" , \"steps\":[ \"0.1\",\"0.03\",\"0.3\" ], \"rgba\":[ \"FF0000DD\",\"00FF00DD\",\"0000FFDD\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.04\" , \"steps\":[ \"0.1\",\"0.04\",\"0.4\" ], \"rgba\":[ \"FF0000CC\",\"00FF00CC\",\"0000FFCC\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.05\" , \"steps\":[ \"0.1\",\"0.05\",\"0.5\" ], \"rgba\":[ \"FF0000BB\",\"00FF00BB\",\"0000FFBB\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.06\" , \"steps\":[ \"0.1\",\"0.06\",\"0.6\" ], \"rgba\":[ \"FF0000AA\",\"00FF00AA\",\"0000FFAA\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.07\" , \"steps\":[ \"0.1\",\"0.07\",\"0.7\" ], \"rgba\":[ \"FF000099\",\"00FF0099\",\"0000FF99\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.08\" , \"steps\":[ \"0.1\",\"0.08\",\"0.8\" ], \"rgba\":[ \"FF000088\",\"00FF0088\",\"0000FF88\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.09\" , \"steps\":[ \"0.1\",\"0.09\",\"0.9\" ], \"rgba\":[ \"FF000077\",\"00FF0077\",\"0000FF77\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.10\" , \"steps\":[ \"0.1\",\"0.10\",\"1.0\" ], \"rgba\":[ \"FF000066\",\"00FF0066\",\"0000FF66\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.11\" , \"steps\":[ \"0.1\",\"0.11\",\"1.1\" ], \"rgba\":[ \"FF000055\",\"00FF0055\",\"0000FF55\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.12\" , \"steps\":[ \"0.1\",\"0.12\",\"1.2\" ], \"rgba\":[ \"FF000044\",\"00FF0044\",\"0000FF44\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.13\" , \"steps\":[ \"0.1\",\"0.13\",\"1.3\" ], \"rgba\":[ \"FF000033\",\"00FF0033\",\"0000FF33\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.14\" , \"steps\":[ \"0.1\",\"0.14\",\"1.4\" ], \"rgba\":[ \"FF000022\",\"00FF0022\",\"0000FF22\" ] },"
        + "\t  { \"w\":\"0.1\", \"s\":\"0.15\" , \"steps\":[ \"0.1\",\"0.15\",\"1.5\" ], \"rgba\":[ \"FF000011\",\"00FF0011\",\"0000FF11\" ] }"
        + "\t]}";

        try
        {
            syvelin.JSONNode obj = syvelin.JSON.Parse(data);
            if (obj != null)
            {
                EChartType eType = EChartType.Column;
                // Any type other than column or arealine keeps the Column default set above.
                string type = obj["type"];
                if (type.Equals("column")) {
                    eType = EChartType.Column;
                } else if (type.Equals("arealine")) {
                    eType = EChartType.AreaLine;
                }

                _controller.min = obj["min"].AsFloat;
                _controller.max = obj["max"].AsFloat;
                _controller.backgroundColor = syvelinMathUtility.ColorFromHex(obj["rgba"]);
                _controller.meshChart.eType = eType;

                // bars
                var bars = obj["bars"].AsArray;
                var barsCount = bars.Count;
                // The bar count is set first; every later call addresses bars by index i in
                // 0..barsCount-1.
                _controller.meshChart.SetBars(barsCount);
                for (int i = 0; i < barsCount; i++)
                {
                    // bar steps
                    var steps = bars[i]["steps"].AsArray;
                    var rgbas = bars[i]["rgba"].AsArray;
                    int stepsCount = steps.Count;
                    // Width w, spacing s and the number of step values are set first; steps[j] and
                    // rgbas[j] are then read pairwise with the same index.
                    _controller.meshChart.SetBarProperties(i, bars[i]["w"].AsFloat, bars[i]["s"].AsFloat, stepsCount);
                    for (int j = 0; j < stepsCount; j++)
                    {
                        _controller.meshChart.SetBarStepProperties(i, j, steps[j].AsFloat, syvelinMathUtility.ColorFromHex(rgbas[j]));
                    }
                }
                // The mesh is rebuilt before the controller's own Update, the same order every
                // demo uses.
                _controller.meshChart.Update();
                _controller.Update();
            }
        }
        catch (Exception everything)
        {
            // Any exception from parsing or from the setters is written out, and the chart keeps
            // whatever values were set before it.
            syvelin.Console.WriteLine(everything);
        }
    }

    /// <summary>
    /// Random area line with 1440 points by default; count 0 throws on points[0], since the array
    /// is then empty.
    /// </summary>
    private void demo_arealine(int count = 360 * 4) {
        Vector3[] points = new Vector3[count];
        
        //x, y
        points[0] = Vector3.zero;
        // The first point is fixed at (0, 1); later x values start at a random 0..1 and grow by a
        // random 0..1 each step, so x never decreases.
        points[0].y = 1;
        float x = UnityEngine.Random.Range(0f, 1f);
        for (int i = 1; i < count; i++)
        {
            points[i].x = x;
            points[i].y = UnityEngine.Random.Range(0f, 1f);
            points[i].z = 0;
            
            x += UnityEngine.Random.Range(0f, 1f);
        }
        
        _controller.backgroundColor = Color.blue * 0.5f;
        _controller.meshChart.eType = EChartType.AreaLine;
        _controller.min = 0;
        _controller.max = 1;
        _controller.meshChart.SetAreaLine(points, Color.white);

        _controller.meshChart.Update();
        _controller.Update();
    }

    private void demo_arealine_wave(int count = 100) {
        // Reads wave[1] to wave[count], so the array is created with count + 1 entries and index 0
        // is skipped.
        float[] wave = syvelinMathUtility.CreateWave(count+1, 2);
        
        Vector3[] points = new Vector3[count];
        for (var i = 0; i < count; ++i) {
            points[i].x = i;
            points[i].y = wave[i + 1];
            points[i].z = 0;
        }
        
        _controller.backgroundColor = Color.blue * 0.5f;
        _controller.meshChart.eType = EChartType.AreaLine;
        _controller.min = 0;
        _controller.max = 1;
        _controller.meshChart.SetAreaLine(points, Color.white);

        _controller.meshChart.Update();
        _controller.Update();
    }

    private void demo_arealine_saw(int count = 10) {
        Vector3[] points = new Vector3[count];

        for (var i = 0; i < count; ++i)
        {
            // Even indices get y = 1 and odd ones y = -1, so 10 points give five up-down pairs; -1
            // lies below the min of 0 set here.
            if( i % 2 == 0 )
            {
                points[i] = new Vector3(i, 1, 0);
            }
            else
            {
                points[i] = new Vector3(i, -1, 0);
            }
        }

        _controller.backgroundColor = Color.red * 0.5f;
        _controller.meshChart.eType = EChartType.AreaLine;
        _controller.min = 0;
        _controller.max = 1;
        _controller.meshChart.SetAreaLine(points, Color.white);

        _controller.meshChart.Update();
        _controller.Update();
    }
    
    /// <summary>
    /// Random stacked columns: bar i has i + 1 steps, so the default 180 bars hold 180 * 181 / 2 =
    /// 16290 steps in the flat step arrays.
    /// </summary>
    private void demo_ramdom(int bars = 6 * 30) {
        // info about all bars
        int[] barSteps = new int[bars];
        float[] barWidths = new float[bars];
        float[] barSpacings = new float[bars];

        // steps of all bars
        float[] stepSizes = new float[0];
        Color[] stepColors = new Color[0];

        // list all bars
        float width = 1.0f / (float)(bars * 2.0f);
        // Offset of the current bar's first step in the flat arrays: bar 0 starts at 0, bar 1 at
        // 1, bar 2 at 3.
        int idx = 0;
        for (int i = 0; i < bars; i++)
        {
            // Width and spacing are both 1 / (2 * bars), e.g. 1/360 for 180 bars, so the widths
            // plus spacings of all bars add up to 1.
            barWidths[i] = barSpacings[i] = width;
            barSteps[i] = i + 1;

            // each bar
            Array.Resize(ref stepSizes, stepSizes.Length + barSteps[i]);
            Array.Resize(ref stepColors, stepSizes.Length + barSteps[i]);
            int j;
            for (j = 0; j < barSteps[i]; j++)
            {
                // Step sizes are random between 0.05 and 0.4, and colors are forced opaque.
                stepSizes[idx + j] = syvelinMathUtility.CreateRandom(0.05f, 0.4f);
                stepColors[idx + j] = syvelinMathUtility.CreateRandomColor();
                stepColors[idx + j].a = 1;
            }
            idx += barSteps[i];
        }

        _controller.min = 0;
        _controller.max = 1;
        _controller.meshChart.eType = EChartType.Column;
        _controller.meshChart.SetColumn(bars, barSteps, barWidths, barSpacings, stepSizes, stepColors);
        // Color.black * 0 sets every channel of the background, alpha included, to 0.
        _controller.backgroundColor = Color.black * 0;
        _controller.meshChart.Update();
        _controller.Update();
    }

    /// <summary>
    /// Each of the 365 default bars gets two steps of equal size wave[i + 1], step 0 black and step
    /// 1 the skin's selection color.
    /// </summary>
    private void demo_wave(int bars = 365) {
        _controller.min = 0;
        _controller.max = 1;
        _controller.meshChart.eType = EChartType.Column;
        _controller.meshChart.SetBars(bars);

        float[] wave = syvelinMathUtility.CreateWave(bars + 1, 2);
        for (int i = 0; i < bars; i++) {
            _controller.meshChart.SetBarProperties(i, 0.1f, 0.01f, 2);
            _controller.meshChart.SetBarStepProperties(i, 0, wave[i+1], Color.black);
            _controller.meshChart.SetBarStepProperties(i, 1, wave[i+1], syvelinGui3dSystem.skin.selectionColor);
        }
        _controller.backgroundColor = Color.white * 0.5f;
        _controller.meshChart.Update();
        _controller.Update();
    }

    /// <summary>
    /// Line through count wave points at x = 0..count-1, each with its own random opaque color
    /// passed alongside in SetLine.
    /// </summary>
    private void demo_line(int count = 100) {
        float[] wave = syvelinMathUtility.CreateWave(count+1, 2);
        
        Vector3[] points = new Vector3[count];
        Color[] colors = new Color[count];
        for (var i = 0; i < count; ++i) {
            points[i].x = i;
            points[i].y = wave[i + 1];
            points[i].z = 0;
            colors[i] = syvelinMathUtility.CreateRandomColor();
            colors[i].a = 1;
        }
        _controller.backgroundColor = Color.black;
        _controller.meshChart.eType = EChartType.Line;
        _controller.min = 0;
        _controller.max = 1;
        _controller.meshChart.SetLine(points, colors);
        _controller.meshChart.Update();
        _controller.Update();
    }
}
