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
    /// Polls the path service on a timer and hands only the next waypoint of each path to the
    /// PlayMaker FSMs.
    /// </summary>
    public class ManualPathfinder : MonoBehaviour, INeedPath
    {
        private GameObject targetGameObject;
        public PlayMakerFSM walkCompassFSM;
        public PlayMakerFSM enemyFSM;
        public Apex.Debugging.ManualPathVisualizer manualPathVisualizer;
        
        private UnitComponent _unit;
        
        private Vector3 firstWaypoint;
        
        private PathResult _latestResult;
    
        public bool isPathfindingActive = true;
        
        private bool isRunning_CoSeekingFirstWaypoint;
        
        private float id;
        
        void Awake()
        {
            _unit = GetComponent<UnitComponent>();
        }
    
        private void OnEnable()
        {
            // A random value plus the time makes the log ID unlikely to repeat across instances;
            // it is used only to tell log lines apart.
            id = Random.Range (0f, 9999f) + Time.time;
            Debug.Log("AI onEnable called, assigned ID "+this.id);
            isPathfindingActive = true;
            
            targetGameObject = GameObject.FindWithTag("Player");
                
            // Guards against running a second polling loop when the object is enabled again while
            // one is still running.
            if (!isRunning_CoSeekingFirstWaypoint)
            {
                StartCoroutine("CoSeekingFirstWaypoint");
            }
        }
    
        private void OnDisable()
        {
            // Disabling only the component leaves its coroutines running, so the loop is stopped
            // here and the flag cleared to let OnEnable start a new one.
            StopCoroutine("CoSeekingFirstWaypoint");
            isRunning_CoSeekingFirstWaypoint = false;
        }
        
        public void DisableAI()
        {
            
        }
        
        IEnumerator CoSeekingFirstWaypoint()
        {
            isRunning_CoSeekingFirstWaypoint = true;
            
            // Gives the grid and PlayerLocator time to start before the first target is read.
            yield return new WaitForSeconds(2.0f);
            
            MissionType thisMissionType = ObjectivesManager.instance.GetMissionType();
            
            // Only early in a Defense level (under 40 s) may an enemy switch to the objective,
            // after waiting 5 more seconds.
            if (thisMissionType == MissionType.Defense && Time.timeSinceLevelLoad < 40){
                
                yield return new WaitForSeconds(5.0f);
                
                GameObject questObject = GameObject.FindWithTag("TargetObjective");
            
                if (questObject !=null){
                    
                    int randValue = Random.Range(0, 100);
                    // Values 21..99 of 0..99, about a 79% chance, send the enemy to the objective.
                    if (randValue > 20){
                        targetGameObject = questObject;
                    }
                    
                    Debug.Log("QuestObject assigned");
                    
                }
                
                
                
            }
            
            // Y is flattened to 0 so the FSM target lies on the ground plane, matching the grid
            // cells.
            firstWaypoint = new Vector3((targetGameObject.transform.position.x), 0f, (targetGameObject.transform.position.z));
            
            enemyFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = firstWaypoint;
            walkCompassFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = firstWaypoint;
            while (true)
            {
                // Setting isPathfindingActive to false ends the loop at its next pass.
                if (!isPathfindingActive) break;
                
                if (PlayerLocator.instance !=null)
                {
                    Vector3 targetPos = targetGameObject.transform.position;
                    if (targetGameObject.CompareTag("Player")){
                        // The player may stand off the grid, so the locator's last walkable cell
                        // is used as the path goal.
                        targetPos = PlayerLocator.instance.GetLastValidPos(); // in case player is not stepping on any valid ground cell
                    }
                    Debug.Log(this.id+" requesting Path");
                    RequestPath(targetPos);  //ping pathfinding service for a new path
                    // Requests are queued and answered later, so this handles the result of an
                    // earlier request, not the one just sent.
                    ProcessLatestResult();
                }
                
                // About 0.85 s between path requests keeps the load on the path service low.
                yield return new WaitForSeconds(.85f);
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
    
            Debug.Log(this.id +" requesting path: new BasicPathRequest { from = " + transform.position + ", to: " + requestedPosition + " };");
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
        /// Picks the next waypoint from the latest path; if there is no usable path, the previous
        /// waypoint is sent again.
        /// </summary>
        private void ProcessLatestResult(){
    
            //exit if nil
            if (_latestResult == null){
                Debug.Log(this.id +" reports _latestResult is null");
                return;
            }
                
            PathResult localResult = _latestResult;
            
            // Index 0 is the start point, so at least two entries are needed for a next step.
            if (localResult.path.count > 1)
            {
                Debug.Log(this.id + " reports path has at least 2 waypoints");
                if (localResult.path.PeekFront(1).position == firstWaypoint) { // Peek(1) == the second waypoint after the start waypoints!!!!
                    Debug.Log(this.id +" reports firstWaypoint is the same");
                }else{
                    Debug.Log(this.id+" reports firstWaypoint is different");
                }
                
                manualPathVisualizer.SetPath(localResult.path);
                firstWaypoint = localResult.path.PeekFront(1).position;
                
            }else{
                Debug.Log(this.id + " reports no path found");
            }
            
            // Y is flattened again so the FSMs steer on the ground plane.
            Vector3 targetPt = new Vector3(firstWaypoint.x, 0f, firstWaypoint.z);
            
            enemyFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = targetPt;
            walkCompassFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = targetPt;
            
            //have AI continue search the same area until suspicion goes back down
            // force this rather than sitting and waiting for suspicious to go back down for aggressive behavior
            if (((gameObject.transform.position - PlayerLocator.instance.GetLastValidPos()).sqrMagnitude) <= 1){
                enemyFSM.FsmVariables.GetFsmFloat("SearchTimer").Value = 1000f;
            }
            
        }
        
        public void PlayFootstep (){
	        AudioManager.PlaySoundOnGameObject("footstepEnemy", gameObject);
        }
        
    }
}
