/*
 * Grid contract like the button-pro matrix, but its cells are image-pro controls. It is built from
 * byte x and y counts, looked up by id in both directions and sized by BestFit.
 */
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dEveRemoteControlButtonMatrixProController : syvelinIGui3dBaseController
{
	int count { get; }
	byte xCount { get; }
	byte yCount { get; }
	byte maxCount { get; }

	syvelinIGui3dEveImageProController GetButton(int id);
	int GetButtonID(syvelinIGui3dEveImageProController btn);
	void CreateMatrix(byte xCount, byte yCount);
	void BestFit(Vector3 maxSize);
	List<syvelinIGui3dEveImageProController> buttons { get; }
}
