/*
 * Sets up a world object with a 3D model loaded from resources and an optional screen-space UI
 * panel placed over an anchor. Init parents this object to the given transform and zeroes its
 * position, stores the model name, then runs Init3D before InitUI, so overrides of either already
 * see m_model3D. The cursor pad is fetched only after both have run.
 */
using UnityEngine;

public class BaseView : MonoBehaviour
{
    [SerializeField]
    protected GameObject m_UIViewPrefab;
    [SerializeField]
    protected Transform m_UIAnchor;

    protected string m_model3D;

    protected BaseUIView m_UIView;
    protected GameObject m_3DInstance;

    protected UIBoxCursorPad cursorPad;

    public virtual void Init(string model3D, Transform position)
    {
        transform.SetParent(position);
        transform.localPosition = Vector3.zero;

        m_model3D = model3D;
        Init3D();
        InitUI();
        cursorPad = UIBoxCursorPad.instance;
    }

    public virtual void Init3D()
	{
        m_3DInstance = Instantiate(Resources.Load<GameObject>("Cocina/3DModels/" + m_model3D));
        // The model is parented after instantiation, then zeroed so it sits at this view's origin.
        m_3DInstance.transform.parent = transform;
        m_3DInstance.transform.localPosition = Vector3.zero;
    }

    public virtual void InitUI()
    {
        if (m_UIViewPrefab)
        {
            m_UIView = Instantiate(m_UIViewPrefab).GetComponent<RectTransform>().GetComponent<BaseUIView>();
            // The false argument keeps the prefab's local layout values instead of preserving its
            // world position.
            m_UIView.transform.SetParent(UIMiniGameController.Instance.gameObject.transform, false);
            RectTransform uiToppingViewRectTransform = m_UIView.GetComponent<RectTransform>();
            RectTransform UIControllerRectTransform = UIMiniGameController.Instance.Canvas.GetComponent<RectTransform>();

            Vector2 ViewPosition = Game.instance.cameras.mainCamera.WorldToViewportPoint(m_UIAnchor.transform.position);

            // Viewport coordinates run from 0 to 1 starting at the bottom-left. Scaling by the
            // canvas size and subtracting half of it gives an offset from the canvas centre. For
            // example, viewport (0.75, 0.5) on an 800x600 canvas gives (200, 0).
            Vector2 WorldObject_ScreenPosition = new Vector2(
            ((ViewPosition.x * UIControllerRectTransform.sizeDelta.x) - (UIControllerRectTransform.sizeDelta.x * 0.5f)),
                ((ViewPosition.y * UIControllerRectTransform.sizeDelta.y) - (UIControllerRectTransform.sizeDelta.y * 0.5f)));

            uiToppingViewRectTransform.anchoredPosition = WorldObject_ScreenPosition;
        }
    }
}
