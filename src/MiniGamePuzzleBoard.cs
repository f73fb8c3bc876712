/*
 * Builds and queries the square grid of puzzle cells. InitBoard clones the hidden prototype cell
 * per slot, reads each colour from comma-separated data, centres the clones on the prototype and
 * links every cell to its four neighbours, which the A* search walks. Other methods map the mouse
 * to a cell, place a time pickup, clear a colour and test completion by reading cell sprites.
 */
using UnityEngine;

public class MiniGamePuzzleBoard : MonoBehaviour 
{
	public MiniGamePuzzleCell originalCell;
	public MiniGamePuzzleCell[,] cells;

    /// <summary>
    /// Negative spacing: the step between cell centres is 0.01 smaller than a cell, so neighbours
    /// overlap slightly.
    /// </summary>
    const float padding = -0.01f;

    public void PreInit()
    {
        originalCell.gameObject.SetActive(false);
    }

    public void InitBoard(int size, int numColors, string initialData)
    {
        if (cells != null)
        {
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                for (int j = 0; j < cells.GetLength(1); j++)
                {
                    if (cells[i, j] != null) Destroy(cells[i, j].gameObject);
                }
            }
        }

        cells = new MiniGamePuzzleCell[size, size];
        originalCell.gameObject.SetActive(false);

        int incrementDataStrings = 0;
        // Values are consumed with x as the outer loop, so consecutive entries fill a column: for
        // size 3, entry 4 goes to cells[1,1]. At least size*size integers are needed; 0 means a
        // free cell.
        string[] datas = initialData.Split(',');
        for (int i = 0; i < cells.GetLength(0); i++)
        {
            for (int j = 0; j < cells.GetLength(1); j++)
            {
                cells[i, j] = GetNewCell();
                cells[i, j].Init(int.Parse(datas[incrementDataStrings]), i, j);
                cells[i, j].transform.position = GetWorldPosCell(i, j, size);
                incrementDataStrings++;
            }
        }

        // Links are made only once every cell exists. Smaller y is higher on screen, so j-1 is the
        // top neighbour.
        for (int i = 0; i < cells.GetLength(0); i++)
        {
            for (int j = 0; j < cells.GetLength(1); j++)
            {
                MiniGamePuzzleCell top = null;
                MiniGamePuzzleCell right = null;
                MiniGamePuzzleCell bottom = null;
                MiniGamePuzzleCell left = null;

                if ((j - 1) >= 0) top = cells[i, (j - 1)];
                if ((j + 1) < cells.GetLength(1)) bottom = cells[i, (j + 1)];
                if ((i - 1) >= 0) left = cells[(i - 1), j];
                if ((i + 1) < cells.GetLength(0)) right = cells[(i + 1), j];

                cells[i, j].SetAdjacent(top, right, bottom, left);
            }
        }
    }

    /// <summary>
    /// Offsets from the top-left corner of cells[0,0] are divided by the centre step, y negated,
    /// and clamped so points off the board pick an edge cell. Example: step 0.99, corner (-1.98,
    /// 1.98), mouse (0,0) gives (2,2).
    /// </summary>
    public MiniGamePuzzleCell GetCellForMouse()
	{
		Vector3 pos = cells[0,0].transform.position;
		pos.x -= 0.5F * originalCell.GetSize();
		pos.y += 0.5F * originalCell.GetSize();

        if (MiniGameController.currentMiniGame == null) return null;
        if (!(MiniGameController.currentMiniGame is MiniGamePuzzle)) return null;

		Vector3 mousePos = (MiniGameController.currentMiniGame as MiniGamePuzzle).cam.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = cells[0, 0].transform.position.z;
		
		float differenceToInitialCellX = mousePos.x - pos.x;
		float differenceToInitialCellY = mousePos.y - pos.y;

		int _x = Mathf.FloorToInt(differenceToInitialCellX / (originalCell.GetSize() + padding));
		int _y = Mathf.FloorToInt(-differenceToInitialCellY / (originalCell.GetSize() + padding));
		
		_x = Mathf.Clamp(_x, 0, cells.GetLength(0) - 1);
		_y = Mathf.Clamp(_y, 0, cells.GetLength(1) - 1);
		
		return cells[_x, _y];
	}
	
	/// <summary>
	/// Example: cell size 1, board 4, prototype at origin: cell (0,0) centres at (-1.48, 1.48) and
	/// cell (3,3) at (1.49, -1.49).
	/// </summary>
	Vector3 GetWorldPosCell(int x, int y, int boardSize)
	{
		Vector3 pos = originalCell.transform.position;
		float cellSize = originalCell.GetSize();
		pos.x -= boardSize * (padding + cellSize) * 0.5F;
		pos.y += boardSize * (padding + cellSize) * 0.5F;
		pos.x += 0.5F * cellSize;
		pos.y -= 0.5F * cellSize;
		return new Vector3(pos.x + (cellSize + padding) * x, pos.y - (cellSize + padding) * y, pos.z);
	}

	/// <summary>
	/// Picks uniformly among unpainted cells; with none, nothing happens.
	/// </summary>
	public void SetTimeOneCellRandom()
	{
		var availableForTimeCells = new System.Collections.Generic.List<MiniGamePuzzleCell>();

		for (int i = 0; i < cells.GetLength(0); i++)
		{
			for (int j = 0; j < cells.GetLength(1); j++)
			{
				if (cells[i, j].value == 0)
				{
					availableForTimeCells.Add(cells[i, j]);
				}
			}
		}

		if (availableForTimeCells.Count > 0) availableForTimeCells[Random.Range(0, availableForTimeCells.Count)].MakeTimeItem();
    }
	
	/// <summary>
	/// Activated because the prototype is kept hidden.
	/// </summary>
	public MiniGamePuzzleCell GetNewCell()
	{
		GameObject newGO = GameObject.Instantiate(originalCell.gameObject) as GameObject;
		newGO.transform.SetParent(transform);
		newGO.transform.localPosition = Vector3.zero;
		newGO.transform.localRotation = Quaternion.identity;
		newGO.transform.localScale = Vector3.one;
		newGO.SetActive(true);
		
		return newGO.GetComponent<MiniGamePuzzleCell>();
	}

    /// <summary>
    /// Matching endpoints are cleared too, but Clear keeps their value.
    /// </summary>
    public void ClearCellsWithColor(int color)
    {
        for (int i = 0; i < cells.GetLength(0); i++)
        {
            for (int j = 0; j < cells.GetLength(1); j++)
            {
                if (cells[i, j].value == color)
                {
                    cells[i, j].Clear();
                }
            }
        }
    }

    /// <summary>
    /// ReUpdate gives an endpoint sprites[3] only while it has a link, so this asks whether every
    /// endpoint is linked; no endpoints counts as complete.
    /// </summary>
    public bool CheckComplete()
    {
        for (int i = 0; i < cells.GetLength(0); i++)
        {
            for (int j = 0; j < cells.GetLength(1); j++)
            {
                if (cells[i, j].startingValue != 0)
                {
                    if (cells[i, j].rendererExtra.sprite != cells[i, j].sprites[3]) return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Same test for one colour; a colour without endpoints counts as connected.
    /// </summary>
    public bool IsColorConnected(int color)
    {
        for (int i = 0; i < cells.GetLength(0); i++)
        {
            for (int j = 0; j < cells.GetLength(1); j++)
            {
                if (cells[i, j].startingValue == color)
                {
                    if (cells[i, j].rendererExtra.sprite != cells[i, j].sprites[3]) return false;
                }
            }
        }
        return true;
    }
}
