/*
 * Culls the children of a ScrollRect's content. Once the content's layout group has placed the
 * children, the group is switched off so their positions stay fixed. Each LateUpdate then
 * activates only the children whose rectangle overlaps the scroll view and hides the rest. Because
 * the layout group no longer sizes the content, LateUpdate also sets the content size itself. The
 * run flag gates this work: Pre clears it and turns the layout group back on, and Post freezes the
 * layout again and sets the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class RectHelper
{
    /// <summary>
    /// Composes from's local-to-world matrix with to's world-to-local matrix, giving a matrix that
    /// maps points in from's local space into to's local space.
    /// </summary>
    public static Matrix4x4 TransformTo(this Transform from, Transform to)
    {
        return to.worldToLocalMatrix * from.localToWorldMatrix;
    }

    public static Rect RectRelativeTo(this RectTransform transform, Transform to)
    {
        // Only the bottom-left and top-right corners are mapped, so the result is axis-aligned. It
        // matches the true area only while the transforms between the two spaces translate and
        // scale without rotating or flipping.
        Matrix4x4 matrix = transform.TransformTo(to);
        Rect rect = transform.rect;
        Vector3 minPoint = new Vector2(rect.xMin, rect.yMin);
        Vector3 maxPoint = new Vector2(rect.xMax, rect.yMax);
        minPoint = matrix.MultiplyPoint(minPoint);
        maxPoint = matrix.MultiplyPoint(maxPoint);
        rect.xMin = minPoint.x;
        rect.yMin = minPoint.y;
        rect.xMax = maxPoint.x;
        rect.yMax = maxPoint.y;
        return rect;
    }
}

public class ScrollOptimizer : MonoBehaviour
{
    /// <summary>
    /// Caches the ScrollRect, its content and each layout group found on the content, so later code
    /// can read spacing or grid settings for the selected type. A non-dynamic list starts the
    /// layout freeze at once; otherwise run stays false until the caller invokes Post.
    /// </summary>
    private void Start()
    {
        this.scrollRect = base.GetComponent<ScrollRect>();
        this.scrollRectTransform = base.GetComponent<RectTransform>();
        this.childs = new List<RectTransform>();
        this.lastContentSize = 0;
        this.rectTransformContent = this.scrollRect.content.GetComponent<RectTransform>();
        this.contentLayoutGroup = this.scrollRect.content.gameObject.GetComponent<VerticalLayoutGroup>();
        this.horizontalLayout = this.scrollRect.content.gameObject.GetComponent<HorizontalLayoutGroup>();
        this.gridLayout = this.scrollRect.content.gameObject.GetComponent<GridLayoutGroup>();
        if (!this.isDynamic)
        {
            this.Pre();
            this.Post();
        }
    }

    public void Pre()
    {
        // Clearing run first stops LateUpdate from culling or resizing while the re-enabled layout
        // group places newly added children.
        this.run = false;
        this.scrollRect.content.GetComponent<LayoutGroup>().enabled = true;
    }

    public void Post()
    {
        base.StartCoroutine(this.cOptimize());
    }

    private IEnumerator cOptimize()
    {
        // Resuming on the next frame and then waiting for its end gives the layout group time to
        // position the children. A layout group skips inactive children, so leaving it on would
        // collapse the list once culling deactivates items.
        yield return null;
        yield return new WaitForEndOfFrame();
        this.scrollRect.content.GetComponent<LayoutGroup>().enabled = false;
        this.run = true;
        yield break;
    }

    private void LateUpdate()
    {
        if (!this.run)
        {
            return;
        }
        // The list is rebuilt only when the child count changes; entries whose objects were
        // destroyed read as null and are skipped below.
        if (this.scrollRect.content.childCount != this.lastContentSize)
        {
            this.childs.Clear();
            this.lastContentSize = this.scrollRect.content.childCount;
            for (int i = 0; i < this.scrollRect.content.childCount; i++)
            {
                this.childs.Add(this.scrollRect.content.GetChild(i).gameObject.GetComponent<RectTransform>());
            }
        }
        if (this.childs.Count <= 0)
        {
            return;
        }
        // Sizes are summed over every listed child, active or not, with spacing only between
        // neighbours: three 100-unit rows with spacing 10 give 100 + 110 + 110 = 320.
        float contentHeight = 0f;
        float contentWidth = 0f;
        for (int j = 0; j < this.childs.Count; j++)
        {
            if (!(this.childs[j] == null))
            {
                if (this.type == ScrollOptimizer.ContentType.VERTICAL_LAYOUT)
                {
                    contentHeight += this.childs[j].rect.height + ((j == 0) ? 0f : this.contentLayoutGroup.spacing);
                }
                else if (this.type == ScrollOptimizer.ContentType.HORIZONTAL_LAYOUT)
                {
                    contentWidth += this.childs[j].rect.width + ((j == 0) ? 0f : this.horizontalLayout.spacing);
                }
                // The scroll view's rect in its own space serves as the viewport, and each child
                // is mapped into that same space so the two can be compared.
                Rect viewportRect = this.scrollRectTransform.RectRelativeTo(this.scrollRectTransform);
                Rect childRect = this.childs[j].RectRelativeTo(this.scrollRectTransform);
                if (viewportRect.Overlaps(childRect))
                {
                    if (!this.childs[j].gameObject.activeSelf)
                    {
                        this.childs[j].gameObject.SetActive(true);
                    }
                }
                else if (this.childs[j].gameObject.activeSelf)
                {
                    this.childs[j].gameObject.SetActive(false);
                }
            }
        }
        if (this.type == ScrollOptimizer.ContentType.VERTICAL_LAYOUT)
        {
            Vector2 sizeDelta = this.rectTransformContent.sizeDelta;
            sizeDelta.y = contentHeight;
            this.rectTransformContent.sizeDelta = sizeDelta;
            return;
        }
        if (this.type == ScrollOptimizer.ContentType.HORIZONTAL_LAYOUT)
        {
            Vector2 sizeDelta = this.rectTransformContent.sizeDelta;
            sizeDelta.x = contentWidth;
            this.rectTransformContent.sizeDelta = sizeDelta;
            return;
        }
        if (this.type == ScrollOptimizer.ContentType.GRID_LAYOUT)
        {
            float gridWidth;
            float gridHeight;
            if (this.gridLayout.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
            {
                // Fixed columns: 7 children in 3 columns with 100 x 50 cells and spacing 10 give a
                // width of 3 x 110 = 330 and ceil(7/3) = 3 rows, a height of 3 x 60 = 180. Fixed
                // rows swap the axes.
                gridWidth = this.gridLayout.cellSize.x * (float)this.gridLayout.constraintCount + this.gridLayout.spacing.x * (float)this.gridLayout.constraintCount;
                gridHeight = this.gridLayout.cellSize.y * Mathf.Ceil((float)this.childs.Count / (float)this.gridLayout.constraintCount) + this.gridLayout.spacing.y * Mathf.Ceil((float)this.childs.Count / (float)this.gridLayout.constraintCount);
            }
            else
            {
                // A flexible grid logs this error every frame and leaves the content size
                // unchanged; visibility has already been updated above.
                if (this.gridLayout.constraint != GridLayoutGroup.Constraint.FixedRowCount)
                {
                    Debug.LogError("Scroll Optimizer Error! -> Grid Layout flexible not yet supoorted, please set to fixed column or fixed row constraint.");
                    return;
                }
                gridWidth = this.gridLayout.cellSize.x * Mathf.Ceil((float)this.childs.Count / (float)this.gridLayout.constraintCount) + this.gridLayout.spacing.x * Mathf.Ceil((float)this.childs.Count / (float)this.gridLayout.constraintCount);
                gridHeight = this.gridLayout.cellSize.y * (float)this.gridLayout.constraintCount + this.gridLayout.spacing.y * (float)this.gridLayout.constraintCount;
            }
            Vector2 sizeDelta = this.rectTransformContent.sizeDelta;
            sizeDelta.y = gridHeight;
            sizeDelta.x = gridWidth;
            this.rectTransformContent.sizeDelta = sizeDelta;
        }
    }

    private ScrollRect scrollRect;

    private RectTransform scrollRectTransform;

    private int lastContentSize;

    private List<RectTransform> childs;

    private RectTransform rectTransformContent;

    private VerticalLayoutGroup contentLayoutGroup;

    private HorizontalLayoutGroup horizontalLayout;

    private GridLayoutGroup gridLayout;

    public ScrollOptimizer.ContentType type;

    [HideInInspector]
    public bool run;

    [Tooltip("If this value is true, you must call Pre before Instantcing objects and Post After! Otherwise nothing needs to be done")]
    public bool isDynamic = true;

    public enum ContentType
    {
        VERTICAL_LAYOUT,
        HORIZONTAL_LAYOUT,
        GRID_LAYOUT
    }
}
