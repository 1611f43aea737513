/*
 * Extends AIPath so the enemy's path target point is written into the NextNavPoint variables of
 * two PlayMaker FSMs. This happens when the object has no CharacterController or navController to
 * move it directly. Start aims at the Player-tagged object but switches to a
 * TargetObjective-tagged object 79 times in 100 when one exists. DisableAI stops movement, cancels
 * any pending search, releases the held path and switches the component off, except in Defense
 * missions.
 */
using UnityEngine;

namespace TeltaVex
{
    [RequireComponent(typeof(Seeker))]
    public class TeltaVexAI : AIPath
    {
        public PlayMakerFSM walkCompassFSM;
        public PlayMakerFSM enemyFSM;
        
        public Animation anim;
        public GameObject endOfPathEffect;
        
        private bool isAIDisabled;
        
        protected Vector3 lastTarget;
        
        public float sleepVelocity = 0.4f;
        public float animationSpeed = 0.2f;
        
        private void OnEnable()
        {
            isAIDisabled = false;
        }
        
        public new void Start()
        {
            base.Start();
            
            // An object tagged Player must exist when Start runs.
            target = GameObject.FindWithTag("Player").transform;
            
            enemyFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = Player.instance.transform.position;
            walkCompassFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = Player.instance.transform.position;
            
            GameObject questObject = GameObject.FindWithTag("TargetObjective");
            // The integer Random.Range draws 0 to 99, and values 21 to 99 pass, which is 79 of
            // 100.
            if (questObject != null && Random.Range(0, 100) > 20)
            {
                target = questObject.transform;
            }
        }
        
        public override void OnTargetReached()
        {
        }
        
        public override Vector3 GetFeetPosition()
        {
            return tr.position;
        }
        
        public void DisableAI()
        {
            // The isAIDisabled flag makes repeated calls do nothing. OnEnable clears it when the
            // component is enabled again.
            if (MissionManager.instance.GetSavedMissionType() != MissionType.Defense && !isAIDisabled)
            {
                isAIDisabled = true;
                canMove = false;
                
                // A seeker that is not done still has a search running. Marking that path as
                // errored cancels it.
                if (seeker != null && !seeker.IsDone())
                {
                    seeker.GetCurrentPath().Error();
                }
                
                if (path != null)
                {
                    // Releases this object's claim on the pooled path before the reference is
                    // dropped.
                    path.Release(this);
                }
                path = null;
                
                enabled = false;
                Debug.Log("Enemy AI disabled");
            }
        }
        
        protected new void Update()
        {
            if (!canMove)
            {
                return;
            }
            
            Vector3 velocity = CalculateVelocity(GetFeetPosition());
            velocity.y = 0f;
            
            // With sleepVelocity 0.4, any speed up to 0.4, which is 0.16 squared, counts as
            // standing still.
            if (velocity.sqrMagnitude <= sleepVelocity * sleepVelocity)
            {
                velocity = Vector3.zero;
            }
            
            // A navController takes over movement, so nothing more is done this frame.
            if (navController != null)
            {
                return;
            }
            
            if (controller != null)
            {
                controller.SimpleMove(velocity);
            }
            else if (targetPoint != Vector3.zero)
            {
                enemyFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = targetPoint;
                walkCompassFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value = targetPoint;
            }
        }
        
        public void PlayFootstep()
        {
            AudioManager.PlaySoundOnGameObject("footstepEnemy", gameObject);
        }
    }
}
