using UnityEngine;

using Apex.PathFinding;
using Apex.WorldGeometry;

using Cell = Apex.WorldGeometry.Cell;
using Vector3 = UnityEngine.Vector3;

namespace Apex.Steering.Components
{
    /// <summary>
    /// A path result processor that, when the destination is blocked, requests a new path
    /// to the walkable cell nearest to this object among those closest to the original destination.
    /// </summary>
    [AddComponentMenu("Apex/Navigation/Steering/Steer for Path Processing/Replan when Blocked")]
    public class SteerForPathReplanWhenBlockedTeltaVex : SteerForPathResultProcessorComponent
    {
        /// <summary>
        /// This is the maximum ring distance searched. Values of 0 or less leave no ring to search,
        /// so a blocked destination yields null and the method returns false.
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
                        .GetNearestWalkableCellLOS(
                            request.to,
                            transform.position,
                            false,
                            maxCellDistanceForNewDestination,
                            request.requester.attributes);
                    
                    if (destinationCell != null)
                    {
                        // The request is reset to a Normal type and pointed at the cell's centre,
                        // then queued again through the steerer.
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
