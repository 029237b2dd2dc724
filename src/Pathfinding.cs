/*
 * Runs an A* search every frame from seeker to target over the Grid on the same object, and on
 * success stores the route in Grid.path. When seeker is unset, it adopts a Bomb found in the
 * scene. Costs use an eight-way grid metric.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pathfinding : MonoBehaviour
{
    public Transform seeker;
    public Transform target;

    Grid grid;

    void Awake()
    {
        grid = GetComponent<Grid>();
    }

    void Update()
    {
        if (seeker != null)
        {
            FindPath(seeker.position, target.position);
        }

        else if (seeker == null && FindObjectOfType<Bomb>())
        {
            seeker = FindObjectOfType<Bomb>().gameObject.transform;
        }
    }

    void FindPath(Vector3 startPos, Vector3 targetPos)
    {

        Node startNode = grid.NodeFromWorldPoint(startPos);
        Node targetNode = grid.NodeFromWorldPoint(targetPos);

        List<Node> openSet = new List<Node>();
        HashSet<Node> closedSet = new HashSet<Node>();
        openSet.Add(startNode);

        // If the target cannot be reached, the open set empties and grid.path keeps its previous
        // value.
        while (openSet.Count > 0)
        {
            // A linear scan picks the lowest fCost, breaking ties by the lower hCost, so the node
            // nearer the target is expanded first.
            Node currentNode = openSet[0];

            for (int i = 1; i < openSet.Count; i++)
            {
                if (openSet[i].fCost < currentNode.fCost || openSet[i].fCost == currentNode.fCost && openSet[i].hCost < currentNode.hCost)
                {
                    currentNode = openSet[i];
                }
            }

            openSet.Remove(currentNode);
            closedSet.Add(currentNode);

            // Both nodes come from NodeFromWorldPoint on the same grid, so reaching the target's
            // cell ends the search.
            if (currentNode == targetNode)
            {
                RetracePath(startNode, targetNode);
                return;
            }

            foreach (Node neighbour in grid.GetNeighbours(currentNode))
            {
                // Blocked and already expanded nodes are skipped; the start node is added without
                // a walkability test.
                if (!neighbour.walkable || closedSet.Contains(neighbour))
                {
                    continue;
                }

                int newMovementCostToNeighbour = currentNode.gCost + GetDistance(currentNode, neighbour);
                // A node not yet open takes the new cost regardless of any gCost left from earlier
                // searches, while an open node is updated only if this route is cheaper.
                if (newMovementCostToNeighbour < neighbour.gCost || !openSet.Contains(neighbour))
                {
                    neighbour.gCost = newMovementCostToNeighbour;
                    neighbour.hCost = GetDistance(neighbour, targetNode);
                    neighbour.parent = currentNode;

                    if (!openSet.Contains(neighbour))
                    {
                        openSet.Add(neighbour);
                    }
                }
            }
        }
    }

    void RetracePath(Node startNode, Node endNode)
    {
        List<Node> path = new List<Node>();
        Node currentNode = endNode;

        // Walks parent links back from the target. The start node is not added, so a path of
        // length 1 means the target is adjacent and an empty path means start and target share a
        // node.
        while (currentNode != startNode)
        {
            path.Add(currentNode);
            currentNode = currentNode.parent;
        }

        path.Reverse();

        grid.path = path;
        grid.pathCreated = true;
    }

    int GetDistance(Node nodeA, Node nodeB)
    {
        int distX = Mathf.Abs(nodeA.gridX - nodeB.gridX);
        int distY = Mathf.Abs(nodeA.gridY - nodeB.gridY);

        // Diagonal steps cost 14 and straight ones 10, approximating 10√2 and 10. Example: 5
        // across and 2 up gives 14×2 + 10×3 = 58.
        if (distX > distY)
            return 14 * distY + 10 * (distX - distY);
        return 14 * distX + 10 * (distY - distX);
    }


}
