using Apex.Common;
using Apex.PathFinding;
using Apex.Services;
using Apex.WorldGeometry; 
using UnityEngine;


namespace Apex.Units
{
    /// <summary>
    /// Bare request and result wiring against the path service; the waypoint it receives is only
    /// stored and logged.
    /// </summary>
    public class AIPathfinder : MonoBehaviour, INeedPath
    {
        private UnitComponent _unit;
        
        private Vector3 lastValidPlayerPos;
        
        private Vector3 firstWaypoint;
        
        private Vector3 workingWaypoint;
    
        public bool isPathfindingActive = true;
        
        void Awake()
        {
            _unit = GetComponent<UnitComponent>();
        }
    
        private void OnEnable()
        {
            // Needs FakePlayer.instance to exist before this object is enabled.
            firstWaypoint = FakePlayer.instance.transform.position;
        }
    
        #region Pathfinding
    
        public float radius { get { return _unit.radius; } }
    
        public AttributeMask attributes { get { return _unit.attributes; } }
    
        /// <summary>
        /// Sends a request to a fixed point and returns zero at once, because the result only
        /// arrives later in ConsumePathResult.
        /// </summary>
        public Vector3 GetFirstWaypoint(){
            
            
            //send the test request
            RequestPath(new Vector3(5f, 0f, 9f));
            
            return Vector3.zero;
        }
    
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
                requester = this
            };
    
            GameServices.pathService.QueueRequest(request);
        }
        
        //test call
        private void OnGUI()
        {
            // Immediate-mode GUI: the button is redrawn each frame and returns true on the frame
            // it is clicked.
            if (GUI.Button(new Rect(10, 10, 100, 50), "Request"))
            {
                //send the test request
                RequestPath(new Vector3(5f, 0f, 9f));
            }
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
            
                Debug.Log(result.status);
                // An empty path has no waypoint to peek at, so return early.
                if (result.path.count <= 0)
                {
                    Debug.Log("Path is empty");
                    return;
                } else {
                    Debug.Log("Path is not empty");
                }
                
                Debug.Log(result.path.Peek().position.ToString());
                // Peek reads the first entry without removing it from the path.
                workingWaypoint = result.path.Peek().position;
                
        }
        #endregion
    }
}
