/*
 * Finds a route for painting a pipe between two cells and erases painted routes. FindPath resets
 * the search fields on every cell, stores the goal in the static endNode, then runs Search, a
 * recursive depth-first walk that tries walkable neighbours in order of lowest F. The search state
 * lives on the cells and in one static field, so each call overwrites the previous one's results.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MiniGamePuzzleAStar
{
	/// <summary>
	/// Returns the cells after startNode up to and including endNode, or an empty list when no
	/// route exists. The route is rebuilt from endNode through ParentNode; startNode is closed
	/// first and never given a parent, so it is left out. Example: start (0,0), end (2,0) on an
	/// open row gives [(1,0), (2,0)].
	/// </summary>
	public static List<MiniGamePuzzleCell> FindPath(MiniGamePuzzleCell startNode, MiniGamePuzzleCell endNode, MiniGamePuzzleCell[,] grid)
	{
        for (int x = 0; x < grid.GetLength(0); x++)
        {
            for (int y = 0; y < grid.GetLength(1); y++)
            {
                InitializeAStarNode(grid[x, y], endNode);
            }
        }

		MiniGamePuzzleAStar.endNode = endNode;
		var path = new List<MiniGamePuzzleCell>();
		
		bool success = Search(startNode);
		if (success)
		{
			var node = MiniGamePuzzleAStar.endNode;
			while (node.ParentNode != null)
			{
				path.Add(node);
				node = node.ParentNode;
			}
			
			path.Reverse();
		}
		
		return path;
	}

	/// <summary>
	/// Straight-line distance in grid coordinates, e.g. (0,0) to (3,4) gives 5; one orthogonal step
	/// costs 1.
	/// </summary>
	public static float GetTraversalCost(MiniGamePuzzleCell location, MiniGamePuzzleCell otherLocation)
	{
		float deltaX = otherLocation.x - location.x;
		float deltaY = otherLocation.y - location.y;
		return Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY);
	}
	
	public enum NodeState { Untested, Open, Closed }
	
	/// <summary>
	/// Keeps neighbours the current painting colour may enter: unpainted free cells and unfilled
	/// endpoints of that colour. Nothing is returned when the running mini-game is not a puzzle.
	/// Untested neighbours are opened and parented to fromN, which also sets their G.
	/// </summary>
	private static List<MiniGamePuzzleCell> GetAdjacentWalkableNodes(MiniGamePuzzleCell fromN)
	{
        List<MiniGamePuzzleCell> walkableNodes = new List<MiniGamePuzzleCell>();
        var nextNodes = fromN.adjacentCells;
        for (int i = 0; i < nextNodes.Count; i++)
        {
            if (nextNodes[i] == null) continue;
            if (MiniGameController.currentMiniGame == null) continue;
            if (!(MiniGameController.currentMiniGame is MiniGamePuzzle)) continue;
            if (nextNodes[i].startingValue != 0 && nextNodes[i].startingValue != (MiniGameController.currentMiniGame as MiniGamePuzzle).currentColorPainting) continue;
            if (nextNodes[i].startingValue == 0 && nextNodes[i].value != 0) continue;
            if (nextNodes[i].startingValue != 0 && (MiniGameController.currentMiniGame as MiniGamePuzzle).currentColorPainting == nextNodes[i].startingValue && nextNodes[i].filled) continue;
            if (nextNodes[i].nodeState == NodeState.Closed) continue;
            // An open neighbour is re-parented and offered again only when the cost through fromN
            // beats its current G.
            if (nextNodes[i].nodeState == NodeState.Open)
            {
                float traversalCost = GetTraversalCost(nextNodes[i], nextNodes[i].ParentNode);
                float gTemp = fromN.G + traversalCost;
                if (gTemp < nextNodes[i].G)
                {
                    nextNodes[i].ParentNode = fromN;
                    walkableNodes.Add(nextNodes[i]);
                }
            }
            else
            {
                nextNodes[i].ParentNode = fromN;
                nextNodes[i].nodeState = NodeState.Open;
                walkableNodes.Add(nextNodes[i]);
            }
        }
		return walkableNodes;
	}
	
	/// <summary>
	/// Each candidate is explored fully before the next, so the first route found wins, not
	/// necessarily the shortest. The goal is matched by coordinates as soon as it appears among the
	/// neighbours.
	/// </summary>
	private static bool Search(MiniGamePuzzleCell currentNode)
	{
		currentNode.nodeState = NodeState.Closed;
		var nextNodes = GetAdjacentWalkableNodes(currentNode);
		nextNodes.Sort((MiniGamePuzzleCell node1, MiniGamePuzzleCell node2) => node1.F.CompareTo(node2.F));
		foreach (var nextNode in nextNodes)
		{
			if (nextNode.x == endNode.x && nextNode.y == endNode.y)
			{
				return true;
			}
			else
			{
				if (Search(nextNode)) // Note: Recurses back into Search(Node)
					return true;
			}
		}
		return false;
	}

	static void InitializeAStarNode(MiniGamePuzzleCell node, MiniGamePuzzleCell endLocation)
	{
		node.nodeState = NodeState.Untested;
		node.ParentNode = null;
		node.H = GetTraversalCost(node, endLocation);
		node.G = 0;
	}

    /// <summary>
    /// Clears every cell after origin in the toCell chain; origin keeps its colour and incoming
    /// link. The chain is collected first because Clear nulls toCell and would cut the walk short.
    /// </summary>
    public static void EraseFromOriginToFinal(MiniGamePuzzleCell origin)
    {
        List<MiniGamePuzzleCell> cellsToDelete = new List<MiniGamePuzzleCell>();

        MiniGamePuzzleCell _cell = origin;
        while (_cell.toCell != null)
        {
            cellsToDelete.Add(_cell.toCell);
            _cell = _cell.toCell;
        }

        for (int i = 0; i < cellsToDelete.Count; i++) cellsToDelete[i].Clear();

        if (origin != null)
        {
            origin.toCell = null;
            origin.ReUpdate();
        }
    }

	private static MiniGamePuzzleCell endNode;
}
