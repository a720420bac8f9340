/*
 * Timer week collection view that receives its data through SetModel.
 */
using UnityEngine;

public interface syvelinIGui3dTimerWeekCollectionController : syvelinIGui3dBaseController {

    void SetModel(syvelinTimerWeekCollection oModel);
}
