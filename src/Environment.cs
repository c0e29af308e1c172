/*
 * Base behaviour keeping a protected theWorld flag, set by TheWorld and cleared by TheWorldExit.
 */
using UnityEngine;

public class Environment : MonoBehaviour//Only TheWorld //Base
{
    protected bool theWorld;
    public void TheWorld() { theWorld = true; }
    public void TheWorldExit() { theWorld = false; }
}
