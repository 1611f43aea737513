using Apex.Common;
using Apex.PathFinding;
using Apex.Services;
using Apex.WorldGeometry; 
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Apex.Units
{
    /// <summary>
    /// Test twin of ManualPathfinder: always chases the target tagged Player, reads
    /// PlayerLocatorTest and polls every 0.15 s.
    /// </summary>
    public class ManualPathfinderTest : MonoBehaviour, INeedPath
    {
        public GameObject targetGameObject;
        public PlayMakerFSM walkCompassFSM;
        public PlayMakerFSM enemyFSM;
        public Apex.Debugging.ManualPathVisualizer manualPathVisualizer;
        
        private UnitComponent _unit;
        
        private Vector3 firstWaypoint;
        
        private PathResult _latestResult;
    
        public bool isPathfindingActive = true;
        
        private bool isRunning_CoSeekingFirstWaypoint;
        
        void Awake()
        {
            _unit = GetComponent<UnitComponent>();
        }
    
        private void OnEnable()
        {
            Debug.Log("AI onEnable called");
            isPathfindingActive = true;
            
            // The public field set in the Inspector is replaced on each enable by the object
            // tagged Player.
            targetGameObject = GameObject.FindWithTag("Player");
                
            // Stops a second loop from starting on re-enable while one is still running.
            if (!isRunning_CoSeekingFirstWaypoint)
            {
                StartCoroutine("CoSeekingFirstWaypoint");
            }
        }
    
        private void OnDisable()
        {
            // Disabling only the component leaves its coroutines running, so the loop is stopped
            // and the flag reset to let OnEnable restart it.
            StopCoroutine("CoSeekingFirstWaypoint");
            isRunning_CoSeekingFirstWaypoint = false;
        }
        
        public void DisableAI()
        {
            
        }
        
        IEnumerator CoSeekingFirstWaypoint()
        {
            isRunning_CoSeekingFirstWaypoint = true;
            
            // Waits 2 s so the grid and the locator can start first.
            yield return new WaitForSeconds(2.0f);
            
            // Y is set to 0 so the target sits on the ground plane.
            firstWaypoint = new Vector3((targetGameObject.transform.position.x), 0f, (targetGameObject.transform.position.z));
            
            enemyFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = firstWaypoint;
            walkCompassFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = firstWaypoint;
            while (true)
            {
                if (!isPathfindingActive) break;
                
                if (PlayerLocatorTest.instance !=null)
                {
                    Vector3 targetPos = targetGameObject.transform.position; //target is just the player for now
                    if (targetGameObject.CompareTag("Player")){
                        // Uses the last walkable cell because the player may stand off the grid.
                        targetPos = PlayerLocatorTest.instance.GetLastValidPos(); // in case player is not stepping on any valid ground cell
                    }
                    RequestPath(targetPos);  //ping pathfinding service for a new path
                    // This handles whatever result arrived from an earlier request; the one just
                    // queued comes back later.
                    ProcessLatestResult();
                }
                
                // About 0.15 s between requests gives faster, heavier polling than the 0.85 s in
                // ManualPathfinder.
                yield return new WaitForSeconds(.15f);
            }
            
            isRunning_CoSeekingFirstWaypoint = false;
        }
    
        #region Pathfinding
    
        public float radius { get { return _unit.radius; } }
    
        public AttributeMask attributes { get { return _unit.attributes; } }
    
        /// <summary>
        /// Request the pathfinding service to find a path from this game object's current location in world space to a requested position.
        /// </summary>
        /// <param name="requestedPosition">the requested end position in world space for the search</param>
        private void RequestPath(Vector3 requestedPosition)
        {
            var request = new BasicPathRequest
            {
                from = transform.position,
                to = requestedPosition,
                requester = this,
                preventOffGridNavigation = false
            };
    
            GameServices.pathService.QueueRequest(request);
        }
    
        //this component handles the data received from the pathfinding service in this function,
        //typically, just storing it in a local var to be digested on some other frame(s)
        //so, frame #1 has the call to QueueRequest() to potentially request new data being handled by the service
        //then if a result seems available the next frame that ConsumePathResult() handles will store the result
        //then Update() typically would then handle the result in some way, perhaps comparing it to any previous result
        //for example if you have to decide if a command to move is necessary, because the response's trail went
        //right or left of your current desired vector, for your game environment
        //Alternatively if there is no reason to store the data for later review, you can handle the result right away
        //in this function
        public void ConsumePathResult(PathResult result)
        {
            _latestResult = result;
        }
        #endregion
    
        /// <summary>
        /// Sends the next waypoint to the FSMs, keeping the old one when the path has fewer than
        /// two entries.
        /// </summary>
        private void ProcessLatestResult(){
    
            //exit if nil
            if (_latestResult == null){
                return;
            }
                
            PathResult localResult = _latestResult;
            
            Debug.Log("Path has " + localResult.path.count + " waypoints.");
            
            // Entry 0 is the start point, so the next step needs a count above 1.
            if (localResult.path.count > 1)
            {
                Debug.Log("Reports path has at least 2 waypoints");
                if (localResult.path.PeekFront(1).position == firstWaypoint) { // Peek(1) == the second waypoint after the start waypoints!!!!
                    Debug.Log("Reports firstWaypoint is the same");
                }else{
                    Debug.Log("Reports firstWaypoint is different");
                }
                
                manualPathVisualizer.SetPath(localResult.path);
                firstWaypoint = localResult.path.PeekFront(1).position;
                
            }else{
                Debug.Log("Reports no path found");
            }
            
            
            Vector3 targetPt = new Vector3(firstWaypoint.x, 0f, firstWaypoint.z);
            
            enemyFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = targetPt;
            walkCompassFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = targetPt;
            
            //have AI continue search the same area until suspicion goes back down
            // force this rather than sitting and waiting for suspicious to go back down for aggressive behavior
            if (((gameObject.transform.position - PlayerLocatorTest.instance.GetLastValidPos()).sqrMagnitude) <= 1){
                enemyFSM.FsmVariables.GetFsmFloat("SearchTimer").Value = 1000f;
            }
            
        }
        
        public void PlayFootstep (){
	        AudioManager.PlaySoundOnGameObject("footstepEnemy", gameObject);
        }
        
    }
}
