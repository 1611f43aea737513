/*
 * Finds the last walkable grid cell under the Player-tagged object, for pathing code to use as a
 * reachable target. One instance survives scene loads. Start runs a coroutine that waits a second,
 * seeds lastValidPos from the nearest walkable cell within 10 rings, then checks once a second.
 * Each walkable check moves lastValidPos to that cell's centre.
 */
using UnityEngine;
using System.Collections;
using Apex.Analysis;
using Apex.Common;
using Apex.Debugging;
using Apex.Diagnostics;
using Apex.Services;
using Apex.Units;
using Apex.Utilities;
using Apex.PathFinding;
using Apex.WorldGeometry;
using System.Collections.Generic;

public class PlayerLocatorTest : MonoBehaviour
{
    
    public GridComponent gridComponent;
    public static PlayerLocatorTest instance;
    private bool isStandingOnValidCell;
    private IGrid grid;
    private Vector3 lastValidPos;
    private bool isRunning_CoSeekingValidPos;
    /// <summary>
    /// The object is found once, in Awake, and not looked up again. An object tagged Player must
    /// already exist when this component wakes.
    /// </summary>
    private GameObject target;
    
    public bool isPlayerLocatorActive = true;
    
    private void Awake()
    {
        // This is read before the singleton check, so gridComponent must be assigned even on an
        // instance that then destroys itself.
        grid = gridComponent.grid;
        
        if (instance == null) { 
            instance = this;
            DontDestroyOnLoad(instance.gameObject);
        }else{
            Destroy(gameObject);
        }
        
        target = GameObject.FindWithTag("Player");
    }

    private void Start()
    {
        if (!isRunning_CoSeekingValidPos)
        {
            StartCoroutine(CoSeekingValidPos());
        }
    }
    
    IEnumerator CoSeekingValidPos()
    {
        isRunning_CoSeekingValidPos = true;
        
        yield return new WaitForSeconds(1.0f); //wait for grid to initialize partially
        
        lastValidPos = CalculateNearestValidCellPos();
        
        while (true)
        {
            // StopPlayerLocator ends the loop at its next one-second tick and resets the running
            // flag.
            if (!isPlayerLocatorActive) break;
            
            isStandingOnValidCell = IsStandingOnWalkableCell();
            
            yield return new WaitForSeconds(1f);
        }
        
        isRunning_CoSeekingValidPos = false;
    }
    
    public void StopPlayerLocator()
    {
        isPlayerLocatorActive = false;
    }

    public Vector3 GetLastValidPos(){
        return lastValidPos;
    }
    
    public bool GetIsStandingOnWalkableCell(){
        return isStandingOnValidCell;
    }
    public bool IsStandingOnWalkableCell(){
        // Height is set to 0, so the cell is chosen by the target's x and z alone.
        Cell destinationCell = grid.GetCell(new Vector3(target.transform.position.x, 0f, (target.transform.position.z)));
        if (destinationCell == null) return false;
        //then this cell exists in our grid
        if (destinationCell.isWalkable(AttributeMask.All) == false) return false;
        // Only a walkable cell updates the stored position. Off-grid or blocked positions keep the
        // previous cell centre.
        lastValidPos = destinationCell.position;
        return true;
        
        
    }
    
    public Vector3 CalculateNearestValidCellPos(){
        Vector3 playerPos = new Vector3(target.transform.position.x, 0f, (target.transform.position.z));
        // If nothing walkable lies within 10 rings, the flattened target position is used as the
        // fallback.
        Vector3 returnPos = playerPos;
        Cell destinationCell = grid.GetNearestWalkableCellLOS(playerPos, playerPos, false, 10, AttributeMask.All); //requireWalkableFromPosition, maxCellDistance, attributes
        
        if (destinationCell != null){
            returnPos = destinationCell.position;
            Debug.Log("Nearest valid cell pos is "+returnPos);
        }else{
            Debug.Log("Nearest valid cell not found");
        }
        
        return returnPos;
    }
    
}
