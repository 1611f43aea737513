/*
 * Steers toward a point behind the Player-tagged object, which is looked up lazily on first use.
 */
using UnityEngine;
using Apex.Steering;
using Apex.WorldGeometry;


public class SteerToFollowComponent : SteeringComponent {
    const float _closeEnough = 0.01f;
    
    private GameObject player;
    
    public float sqrDistance = 10000f;
    public float separation = 1.0f;
    
    protected override Vector3 GetMovementVector(Vector3 currentVelocity) {
        
        if (player == null){
            player = GameObject.FindWithTag("Player");
            if (player == null) return Vector3.zero;
        }
        
        float playerRadius = 0.1f;
        // With separation 1, the aim point is 1.1 units behind the player along its forward
        // direction.
        Vector3 playerBoundToStayBehind = player.transform.forward* ( playerRadius + separation );
        Vector3 direction = (player.transform.position - position) - playerBoundToStayBehind;
        
        // Steering stops beyond 100 units (sqrDistance 10000) and within 0.1 units (0.01 squared)
        // of the aim point.
        if (direction.sqrMagnitude >= sqrDistance || direction.sqrMagnitude <=_closeEnough) {
            return Vector3.zero;
        }
        
        return direction;
    }
}
