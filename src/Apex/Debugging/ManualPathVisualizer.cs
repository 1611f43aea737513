/*
 * Draws the path passed to SetPath as gizmo lines, starting from this object's position and
 * joining each step of the path in turn. SetPath only stores the reference, and DrawVisualization
 * walks that sequence again on each call.
 */
using Apex.Common;
using Apex.WorldGeometry;
using System.Collections.Generic;
using UnityEngine;

using Cell = Apex.WorldGeometry.Cell;

namespace Apex.Debugging
{
    /// <summary>
    /// Visualize a path that has been set on this instance.
    /// </summary>
    [AddComponentMenu("Apex/Debugging/Path Visualizer")]
    public class ManualPathVisualizer : Visualizer
    {
        
        private IEnumerable<IPositioned> currentPath;
        public bool showSegmentMarkers;
        public Color routeColor = new Color(0.5803922f, 0.8392157f, 0.20784314f);
        public Color waypointColor = new Color(0f, 0.5882353f, 0.827451f);
        
        protected override void Start()
        {
        }
        
         public void SetPath(IEnumerable<IPositioned> currPath){
            currentPath = currPath;
        }
        
        protected override void DrawVisualization()
        {

            if (currentPath == null)
            {
                return;
            }
            
            // Both ends of every line are raised by 0.2 so the route is drawn above the ground
            // positions it joins.
            Vector3 upSet = new Vector3(0f, 0.2f, 0f);

            Gizmos.color = routeColor;

            var seedPosition = gameObject.transform.position;

            if (currentPath != null)
            {
                foreach (IPositioned step in currentPath)
                {
                    // Portal nodes draw nothing and leave seedPosition unchanged, so the next line
                    // runs from the last drawn point straight to the step after the portal.
                    if (step as IPortalNode != null)
                    {
                        
                        continue;
                    }
                    
                    if (showSegmentMarkers){
                        // The sphere marks the start of each segment, so the final step of the
                        // path gets no sphere.
                        Gizmos.DrawSphere(seedPosition, 0.2f);
                    }
                    
                    Gizmos.DrawLine(seedPosition + upSet, step.position + upSet);
                    seedPosition = step.position;
                    
                    
                    
                }
            
            }

        }
        
    }
}
