/*
 * Empty marker component that ties a scene object to CarObjPresenter.
 */
using UnityEngine;

public class CarObj : ObjMono<CarObjPresenter>
{
}
