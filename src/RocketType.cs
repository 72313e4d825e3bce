/*
 * Lists the two rocket kinds; FREEZ, being first, is the default.
 */
using UnityEngine;

public enum RocketType
{
    FREEZ,
    ACID,
}
