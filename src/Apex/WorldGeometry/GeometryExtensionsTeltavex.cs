using Apex.Common;
using Cell = Apex.WorldGeometry.Cell;
using System;
using System.Collections.Generic;
using Vector3 = UnityEngine.Vector3;

namespace Apex.WorldGeometry
{
    public static class GeometryExtensionsTeltaVex
    {
        
        public static Cell GetNearestWalkableCellLOS(this IGrid grid, Vector3 position, Vector3 inRelationTo, bool requireWalkableFromPosition, int maxCellDistance, AttributeMask requesterAttributes)
        {
            var cell = grid.GetCell(position);

            // A position outside the grid returns null at once, with no ring search.
            if (cell == null)
            {
                return null;
            }

            if (cell.isWalkable(requesterAttributes))
            {
                return cell;
            }

            
            int distance = 1;

            var candidates = new List<Cell>();
            // With maxCellDistance 3, an empty ring 1 and two walkable cells in ring 2, the loop
            // ends after ring 2 and ring 3 is never looked at.
            while (candidates.Count == 0 && distance <= maxCellDistance)
            {
                // The post-increment reads the current ring before moving on, so the rings checked
                // are 1, 2, 3 and so on.
                foreach (var candidate in grid.GetConcentricNeighbours(cell, distance++))
                {
                    // When set, each cell must be walkable from the blocked origin cell, not just
                    // walkable.
                    if (requireWalkableFromPosition)
                    {
                        if (candidate.isWalkableFrom(cell, requesterAttributes))
                        {
                            candidates.Add(candidate);
                        }
                    }
                    else 
                    {
                        if (candidate.isWalkable(requesterAttributes))
                        {
                            candidates.Add(candidate);
                        }
                    }
                }
            }

            Cell closest = null;
            float shortestDistanceSoFar = Single.MaxValue;
            for (int c = 0; c < candidates.Count; c++)
            {
                var candidate = candidates[c];

                // Calculate the distance from the reference position to this cell position.
                var candidateDistance = (candidate.position - inRelationTo).sqrMagnitude;
                
                // Distances are compared squared, which keeps the same order without a square
                // root. On a tie, the cell met first is kept.
                if (candidateDistance < shortestDistanceSoFar)
                {
                    closest = candidate;
                    shortestDistanceSoFar = candidateDistance;
                }
            }

            // This is null when no ring up to maxCellDistance had a qualifying cell.
            return closest;
        }
        
        
    }
}
