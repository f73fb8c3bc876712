/*
 * Kitchen ingredient object tagged with a family; SetParent places it at its new parent's origin
 * with no rotation and unit scale, then activates it.
 */
using UnityEngine;

public class TGenericIngrediente : TActionObject
{
    Transform myTransform;

    [Header("Generic Ingrediente Cocina")]
    public IngredienteDAO.IngredientFamily ingredientFamily;

    public override void Awake()
    {
        myTransform = transform;
        base.Awake();
    }

    public void SetParent(Transform parent)
    {
        myTransform.SetParent(parent, false);
        myTransform.localPosition = Vector3.zero;
        myTransform.localRotation = Quaternion.identity;
        myTransform.localScale = Vector3.one;
        gameObject.SetActive(true);
    }
}
