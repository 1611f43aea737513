/*
 * Handles a path result whose destination is blocked by asking the request's target grid, through
 * GetNearestWalkableCell, for a walkable replacement cell. The blocked target, this object's
 * position, a cell-distance limit and the requester's attributes are passed in. If a cell comes
 * back, the same request is sent again toward it. Returning true tells the caller a new request
 * was sent; any other status, or no cell found, returns false.
 */
using UnityEngine;

using Apex.PathFinding;
using Apex.WorldGeometry;

using Cell = Apex.WorldGeometry.Cell;
using Vector3 = UnityEngine.Vector3;

namespace Apex.Steering.Components
{
    /// <summary>
    /// A path result processor that, when the destination is blocked, requests a new path
    /// to the nearest walkable cell around the original destination.
    /// </summary>
    [AddComponentMenu("Apex/Navigation/Steering/Steer for Path Processing/Replan when Blocked")]
    public class SteerForPathPlayerWhenBlocked : SteerForPathResultProcessorComponent
    {
        /// <summary>
        /// Passed to GetNearestWalkableCell as its limit on how far, in cells, the replacement may
        /// lie from the blocked destination.
        /// </summary>
        public int maxCellDistanceForNewDestination = 3;

        public override bool HandleResult(
            PathResult result,
            SteerForPathComponent steerer)
        {
            PathingStatus status = result.status;
            switch (status)
            {
                case PathingStatus.DestinationBlocked:
                    var request = result.originalRequest;

                    Cell destinationCell = request
                        .toGrid
                        .GetNearestWalkableCell(
                            request.to,
                            transform.position,
                            false,
                            maxCellDistanceForNewDestination,
                            request.requester.attributes);

                    if (destinationCell != null)
                    {
                        // The original request object is reused: its type becomes Normal and its
                        // target moves to the replacement cell before it is queued again.
                        request.type = RequestType.Normal;
                        request.to = destinationCell.position;

                        steerer.RequestPath(request);
                        return true;
                    }
                    return false;

                default:
                    return false;
            }
        }
    }
}
