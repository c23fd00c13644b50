/*
 * Declares a contract for components that can dash along a direction value.
 */
using UnityEngine;

public interface Dasher
{
    void Dash(float direction);
}
