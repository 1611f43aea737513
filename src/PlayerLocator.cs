/*
 * Tracks the most recent walkable grid cell the player stood on, so other code can path to a
 * reachable point near the player. One instance survives scene loads. Start runs a coroutine that
 * waits a second, seeds lastValidPos with the nearest walkable cell within 10 rings, then checks
 * the player's cell every 0.1 s. Readers call GetLastValidPos, which returns the last recorded
 * cell centre.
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

public class PlayerLocator : MonoBehaviour
{
    
    public GridComponent gridComponent;

    public static PlayerLocator instance;
    
    private bool isStandingOnValidCell;
    private IGrid grid;
    private Vector3 lastValidPos;
    
    private bool isRunning_CoSeekingValidPos;
    
    public bool isPlayerLocatorActive = true;
    
    private void Awake()
    {
        
        // The grid is read before the singleton check, so gridComponent must be assigned on every
        // instance, duplicates included.
        grid = gridComponent.grid;
        
        if (instance == null) { 
            instance = this;
            // The game object is kept across scene loads, so the grid reference taken in Awake
            // carries over as well.
            DontDestroyOnLoad(instance.gameObject);
        }else{
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        if (!isRunning_CoSeekingValidPos)
        {
            StartCoroutine(CoSeekingValidPos());
        }
    }

    /// <summary>
    /// This only clears the flag and leaves any running coroutine alone. Start runs once per
    /// component, so clearing the flag does not start a second loop.
    /// </summary>
    private void OnDisable()
    {
        isRunning_CoSeekingValidPos = false;
    }
    
    IEnumerator CoSeekingValidPos()
    {
        isRunning_CoSeekingValidPos = true;
        
        yield return new WaitForSeconds(1.0f); //wait for grid to initialize partially
        
        lastValidPos = CalculateNearestValidCellPos();
        
        while (true)
        {
            // StopPlayerLocator makes the loop exit at its next tick. No shown code restarts it.
            if (!isPlayerLocatorActive) break;
            
            isStandingOnValidCell = IsStandingOnWalkableCell();
            
            Debug.Log("lastValidPos: "+lastValidPos);
            
            yield return new WaitForSeconds(.1f);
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
        // The player's height is dropped to 0 before the lookup, so only its x and z choose the
        // cell.
        Cell destinationCell = grid.GetCell(new Vector3(Player.instance.transform.position.x, 0f, (Player.instance.transform.position.z)));
        if (destinationCell == null) return false;
        //then this cell exists in our grid
        if (destinationCell.isWalkable(AttributeMask.All) == false) return false;
        // This is a side effect. A walkable check records the cell centre rather than the player's
        // exact position, while an unwalkable check keeps the older value.
        lastValidPos = destinationCell.position;
        return true;
        
        
    }
    
    public Vector3 CalculateNearestValidCellPos(){
        Vector3 playerPos = new Vector3(Player.instance.transform.position.x, 0f, (Player.instance.transform.position.z));
        // If no walkable cell lies within 10 rings, the player's flattened position is returned
        // unchanged.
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
