/*
 * Ammunition subtype that adds no members of its own.
 */
using UnityEngine;

public class Shell : Ammunition {

}
