/*
 * One square of the board, holding its colour, its place in a painted pipe and the fields the A*
 * search writes. A nonzero startingValue marks a fixed endpoint; painting copies a colour into
 * value and links cells into a doubly linked chain through fromCell and toCell. OnPointerEnter
 * handles dragging: it either erases the trail after this cell or asks the search for a route from
 * the previous cell and links it with ConnectTo. ReUpdate turns the links into a pipe sprite and
 * rotation, which the board's completion checks read back.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniGamePuzzleCell : MonoBehaviour
{
    /// <summary>
    /// Side on which a linked neighbour lies; Up means smaller y, higher on screen.
    /// </summary>
    public enum FromDirection
    {
        Unknown,
        Up,
        Right,
        Down,
        Left
    }

	public SpriteRenderer myRenderer;
    public SpriteRenderer rendererObject;
    public SpriteRenderer rendererExtra;
    public Sprite[] sprites;
    public GameObject goTimeExtra;
    public int x, y;
    /// <summary>
    /// Fixed endpoint colour, 0 for a free cell; colour n is drawn with colors[n - 1].
    /// </summary>
    public int startingValue;
    /// <summary>
    /// Colour painted here now; 0 means unpainted.
    /// </summary>
    public int value;
	public bool filled;
	public MiniGamePuzzleAStar.NodeState nodeState;

    public List<MiniGamePuzzleCell> adjacentCells;

    /// <summary>
    /// Search cost so far and straight-line estimate to the goal, reset by each FindPath.
    /// </summary>
    public float G;
	public float H;
    public float F { get { return G + H; } }

    /// <summary>
    /// Neighbours before and after this cell along a painted pipe.
    /// </summary>
    public MiniGamePuzzleCell fromCell;
    public MiniGamePuzzleCell toCell;

    private MiniGamePuzzleCell parentNode;
    public MiniGamePuzzleCell ParentNode
    {
        get { return parentNode; }
        // Assigning a parent sets G to the parent's G plus the step distance, so G counts steps; a
        // null parent leaves G unchanged.
        set
        {
            parentNode = value;
            if (parentNode != null)
            {
                G = parentNode.G + MiniGamePuzzleAStar.GetTraversalCost(this, parentNode);
            }
        }
    }

	/// <summary>
	/// Endpoints get their colour and the endpoint sprite and start with value set; the colour
	/// lookup assumes the running mini-game is a puzzle.
	/// </summary>
	public void Init(int value, int x, int y)
	{
		adjacentCells = new List<MiniGamePuzzleCell>();

		this.x = x;
        this.y = y;
        startingValue = value;
        this.value = 0;
		this.filled = false;

        fromCell = null;
        toCell = null;

        myRenderer = GetComponent<SpriteRenderer>();

        if (startingValue != 0)
        {
            Color _color = (MiniGameController.currentMiniGame as MiniGamePuzzle).colors[value - 1];
            rendererObject.color = _color;
            rendererObject.sprite = sprites[0];
            this.value = startingValue;
        }

        goTimeExtra.SetActive(false);
    }
	
	/// <summary>
	/// Stored in top, right, bottom, left order with missing sides dropped, so edge cells hold
	/// three entries and corners two.
	/// </summary>
	public void SetAdjacent(
		MiniGamePuzzleCell top,
		MiniGamePuzzleCell right,
		MiniGamePuzzleCell bottom,
		MiniGamePuzzleCell left)
	{
        adjacentCells.Clear();

		if (top != null) adjacentCells.Add(top);
        if (right != null) adjacentCells.Add(right);
        if (bottom != null) adjacentCells.Add(bottom);
        if (left != null) adjacentCells.Add(left);
	}
	
	/// <summary>
	/// World width of the sprite, which the board uses as the cell size.
	/// </summary>
	public float GetSize()
	{
		return myRenderer.bounds.size.x;
	}

    /// <summary>
    /// Links each cell of the found route to the one before it, copying the origin's colour
    /// forward. Returns true whenever a route was found, false when there is none or no puzzle
    /// board.
    /// </summary>
    bool CreatePathFrom(MiniGamePuzzleCell originCell)
    {
		if (MiniGameController.currentMiniGame == null) return false;
		if (!(MiniGameController.currentMiniGame is MiniGamePuzzle)) return false;
        if ((MiniGameController.currentMiniGame as MiniGamePuzzle).board == null) return false;

        List<MiniGamePuzzleCell> path = MiniGamePuzzleAStar.FindPath(originCell, this, (MiniGameController.currentMiniGame as MiniGamePuzzle).board.cells);

        MiniGamePuzzleCell _from = originCell;
        if (path.Count > 0)
        {
            for (int i = 0; i < path.Count; i++)
            {
                _from.ConnectTo(path[i]);

                // Reaching an endpoint of the carried colour ends the pipe, leaving later route
                // cells unpainted.
                if (path[i].startingValue != 0)
                {
                    if (_from.value == path[i].startingValue) break;
                }

                _from = path[i];
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Marks both cells filled and passes this cell's colour on. A time pickup on the target is
    /// consumed and adds time. Both cells are redrawn, as each sprite depends on its links.
    /// </summary>
    public void ConnectTo(MiniGamePuzzleCell _toNode)
    {
        filled = true;
        toCell = _toNode;
        toCell.fromCell = this;
        toCell.value = value;
        toCell.filled = true;

        if (_toNode.goTimeExtra.activeSelf)
        {
            _toNode.goTimeExtra.SetActive(false);
            (MiniGameController.currentMiniGame as MiniGamePuzzle).AddTimeClock();
        }

        toCell.ReUpdate();
        ReUpdate();
    }

    /// <summary>
    /// Called as the pointer moves onto this cell from lastCell while painting colorClicked;
    /// returns true when the board changed.
    /// </summary>
    public bool OnPointerEnter(MiniGamePuzzleCell lastCell, int colorClicked)
    {
        // Moving back onto a painted cell of the same colour from a painted free cell erases
        // everything after this cell, retracting the trail.
        if (this.value != 0 && filled && value == lastCell.value && lastCell.filled && lastCell.startingValue == 0)
        {
            MiniGamePuzzleAStar.EraseFromOriginToFinal(this);
            return true;
        }
        else
        {
            // Otherwise painted cells block, an endpoint whose colour differs from lastCell's
            // rejects, and nothing is painted once every endpoint of the clicked colour is linked.
            if (filled) return false;
            if (this.value != 0 && lastCell != null)
            {
                if (lastCell.value != this.value) return false;
            }

            MiniGamePuzzle g = (MiniGameController.currentMiniGame as MiniGamePuzzle);
            if (g != null)
            {
                if (g.board.IsColorConnected(colorClicked)) return false;
            }

            if (lastCell != null && CreatePathFrom(lastCell))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// An unlinked cell shows no overlay; a linked one is tinted when value maps to an entry of
    /// colors.
    /// </summary>
    public void ReUpdate()
    {
        if (toCell == null && fromCell == null)
        {
            rendererExtra.sprite = null;
			return;
        }

        if (MiniGameController.currentMiniGame == null) return;
        if (!(MiniGameController.currentMiniGame is MiniGamePuzzle)) return;
        if ((MiniGameController.currentMiniGame as MiniGamePuzzle).colors == null) return;

        if ((MiniGameController.currentMiniGame as MiniGamePuzzle).colors.Count > 0)
        {
            if (value - 1 < (MiniGameController.currentMiniGame as MiniGamePuzzle).colors.Count && value - 1 >= 0)
            {
                Color _color = ((MiniGameController.currentMiniGame as MiniGamePuzzle).colors[value - 1]);
                rendererExtra.color = _color;
            }
        }

        // An endpoint always shows the cap sprite, turned toward its incoming link, else its
        // outgoing one. Angles used throughout: Up 0, Left 90, Down 180, Right 270.
        if (IsStartingCell())
        {
            FromDirection _direction = FromDirection.Unknown;
            if (fromCell != null) _direction = GetDirectionFrom(fromCell);
            else if (toCell != null) _direction = GetDirectionFrom(toCell);

            rendererExtra.sprite = sprites[3];

            if (_direction == FromDirection.Up) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 0);
            else if (_direction == FromDirection.Down) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 180);
            else if (_direction == FromDirection.Left) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 90);
            else if (_direction == FromDirection.Right) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 270);

            return;

        }

        // los demas nodos

        FromDirection fromDirection = FromDirection.Unknown;
        if (fromCell != null)
        {
            fromDirection = GetDirectionFrom(fromCell);
        }

        FromDirection toDirection = FromDirection.Unknown;
        if (toCell != null)
        {
            toDirection = GetDirectionFrom(toCell);
        }

        // A free cell with one link is the open tip of a trail and shows the cap pointing at that
        // link.
        if ((fromDirection != FromDirection.Unknown && toDirection == FromDirection.Unknown) || (toDirection != FromDirection.Unknown && fromDirection == FromDirection.Unknown))
        {
            rendererExtra.sprite = sprites[3];

            if (fromDirection == FromDirection.Up) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 0);
            else if (fromDirection == FromDirection.Down) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 180);
            else if (fromDirection == FromDirection.Left) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 90);
            else if (fromDirection == FromDirection.Right) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 270);

            if (toDirection == FromDirection.Up) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 0);
            else if (toDirection == FromDirection.Down) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 180);
            else if (toDirection == FromDirection.Left) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 90);
            else if (toDirection == FromDirection.Right) rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 270);
        }

        // Opposite links give the straight piece, turned 90 degrees for a horizontal run.
        if ((fromDirection == FromDirection.Left && toDirection == FromDirection.Right) ||
            (toDirection == FromDirection.Left && fromDirection == FromDirection.Right) ||
            (fromDirection == FromDirection.Right && toDirection == FromDirection.Left) ||
            (toDirection == FromDirection.Right && fromDirection == FromDirection.Left) ||
            (fromDirection == FromDirection.Up && toDirection == FromDirection.Down) ||
            (toDirection == FromDirection.Up && fromDirection == FromDirection.Down) ||
            (fromDirection == FromDirection.Down && toDirection == FromDirection.Up) ||
            (toDirection == FromDirection.Down && fromDirection == FromDirection.Up))
        {
            rendererExtra.sprite = sprites[1];

            if (fromDirection == FromDirection.Left || toDirection == FromDirection.Left || toDirection == FromDirection.Right || fromDirection == FromDirection.Right)
                rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 90);
            else rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        // Perpendicular links give the corner piece, rotated per pair: Up-Right 90, Right-Down 0,
        // Left-Down 270, Up-Left 180.
        if ((fromDirection == FromDirection.Up && toDirection == FromDirection.Right) ||
            (toDirection == FromDirection.Up && fromDirection == FromDirection.Right))
        {
            rendererExtra.sprite = sprites[2];
            rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 90);
        }

        if ((fromDirection == FromDirection.Right && toDirection == FromDirection.Down) ||
            (toDirection == FromDirection.Right && fromDirection == FromDirection.Down))
        {
            rendererExtra.sprite = sprites[2];
            rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        if ((fromDirection == FromDirection.Left && toDirection == FromDirection.Down) ||
            (toDirection == FromDirection.Left && fromDirection == FromDirection.Down))
        {
            rendererExtra.sprite = sprites[2];
            rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 270);
        }

        if ((fromDirection == FromDirection.Up && toDirection == FromDirection.Left) ||
        (toDirection == FromDirection.Up && fromDirection == FromDirection.Left))
        {
            rendererExtra.sprite = sprites[2];
            rendererExtra.transform.localEulerAngles = new Vector3(0, 0, 180);
        }
    }

    /// <summary>
    /// Shows the pickup that ConnectTo collects when a pipe enters this cell.
    /// </summary>
    public void MakeTimeItem()
    {
        goTimeExtra.SetActive(true);
    }

	/// <summary>
	/// Endpoints keep their value. Links that other cells hold to this one are left as they are.
	/// </summary>
	public void Clear()
	{
        if (startingValue == 0) value = 0;
        fromCell = null;
        toCell = null;
        filled = false;
        goTimeExtra.SetActive(false);
        ReUpdate();
    }

	/// <summary>
	/// Grid distance, e.g. (1,1) to (4,5) gives 5.
	/// </summary>
	public float GetDistanceToCell(MiniGamePuzzleCell _cell)
	{
		float deltaX = Mathf.Abs(x - _cell.x);
		float deltaY = Mathf.Abs(y - _cell.y);
		return Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY);
	}

	/// <summary>
	/// x is compared first, so a cell off on both axes reports Left or Right; null or equal
	/// coordinates give Unknown.
	/// </summary>
	FromDirection GetDirectionFrom(MiniGamePuzzleCell adjacent)
	{
		if (adjacent != null)
		{
			if (adjacent.x < x)
			{
				return FromDirection.Left;
			}
			else if (adjacent.x > x)
			{
				return FromDirection.Right;
			}
			else if (adjacent.y < y)
			{
				return FromDirection.Up;
			}
			else if (adjacent.y > y)
			{
				return FromDirection.Down;
			}
		}

		return FromDirection.Unknown;
	}

	bool IsStartingCell()
	{
		return (startingValue != 0);
	}

	/// <summary>
	/// True only for the four orthogonal neighbours, never diagonals or the cell itself.
	/// </summary>
	bool IsAdjacent(MiniGamePuzzleCell adjacent)
	{
		if (adjacent == null) return false;
		return ((Mathf.Abs(x - adjacent.x) == 1 && Mathf.Abs(y - adjacent.y) == 0) ||
							(Mathf.Abs(y - adjacent.y) == 1 && Mathf.Abs(x - adjacent.x) == 0));
	}
}
