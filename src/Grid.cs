/*
 * Builds a 2D grid of Nodes over gridWorldSize centred on this object, marking each node
 * unwalkable when a box at its centre overlaps the unwalkable layers. Pathfinding maps positions
 * with NodeFromWorldPoint and expands nodes with GetNeighbours. It writes the finished route into
 * path and sets pathCreated, which Boss reads. Gizmos draw the grid, with path nodes in black.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grid : MonoBehaviour
{
    public LayerMask unwalkableMask;
    public Vector2 gridWorldSize;
    public float nodeRadius;

    Node[,] grid;
    public bool pathCreated;
    public bool gizmosEnabled;

    float nodeDiameter;
    int gridSizeX, gridSizeY;

    public List<Node> path;


    void Awake()
    {
        nodeDiameter = nodeRadius * 2;
        // Example: a width of 30 with nodeRadius 0.5 gives 30 columns. Because the count is
        // rounded, a width not divisible by the diameter makes the grid slightly larger or smaller
        // than gridWorldSize.
        gridSizeX = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
        gridSizeY = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);
        CreateGrid();
    }

    void CreateGrid()
    {
        grid = new Node[gridSizeX, gridSizeY];
        // With this object at x 0 and a width of 30, the corner sits at x -15.
        Vector3 bottomLeft = transform.position - Vector3.right * gridWorldSize.x / 2 - Vector3.up * gridWorldSize.y / 2;

        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                // Centres are offset by one radius, so in that example the first column lies at x
                // -14.5.
                Vector3 worldPoint = bottomLeft + Vector3.right * (x * nodeDiameter + nodeRadius) + Vector3.up * (y * nodeDiameter + nodeRadius);

                // The overlap box is one unit square whatever nodeDiameter is.
                bool walkable = !Physics2D.OverlapBox(worldPoint, Vector2.one, 0, unwalkableMask);

                grid[x,y] = new Node(walkable, worldPoint, x, y);
            }
        }
    }

    public List<Node> GetNeighbours(Node node)
    {
        List<Node> neighbours = new List<Node>();

        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                // Skips the node itself; the other eight cells, diagonals included, are
                // candidates.
                if (x == 0 && y == 0)
                {
                    continue;
                }

                int checkX = node.gridX + x;
                int checkY = node.gridY + y;

                // Cells outside the grid are dropped, so a corner node returns three neighbours
                // and an edge node five.
                if (checkX >= 0 && checkX < gridSizeX && checkY >= 0 && checkY < gridSizeY)
                {
                    neighbours.Add(grid[checkX, checkY]);
                }
            }
        }



        return neighbours;
    }

    public Node NodeFromWorldPoint(Vector3 worldPosition)
    {
        // Positions are read relative to this transform, where the nodes are built.
        float percentX = (worldPosition.x - transform.position.x + gridWorldSize.x / 2) / gridWorldSize.x;
        float percentY = (worldPosition.y - transform.position.y + gridWorldSize.y / 2) / gridWorldSize.y;

        // Positions outside the area clamp to the nearest edge node.
        percentX = Mathf.Clamp01(percentX);
        percentY = Mathf.Clamp01(percentY);

        // Example: with 30 columns and percentX 0.25, x = round(29 × 0.25) = round(7.25) = 7.
        int x = Mathf.RoundToInt((gridSizeX - 1) * percentX);
        int y = Mathf.RoundToInt((gridSizeY - 1) * percentY);

        return grid[x, y];

    }

   
    void OnDrawGizmos()
    {
        if(gizmosEnabled == true)
        {
            
            Gizmos.DrawWireCube(transform.position, new Vector3(gridWorldSize.x, gridWorldSize.y, 1));
            if (grid != null)
            {
                foreach (Node n in grid)
                {
                    // Walkable nodes draw white and blocked ones red; path nodes are then drawn
                    // black over either.
                    Gizmos.color = (n.walkable) ? Color.white : Color.red;

                    if (path != null)
                    {
                        if (path.Contains(n))
                        {
                            Gizmos.color = Color.black;
                        }
                    }
                    Gizmos.DrawCube(n.worldPosition, new Vector3(nodeDiameter, nodeDiameter, .1f));
                }
            }

        }




    }
}
