/*
 * Machinery descriptor holding a dump axis and a telescopic cylinder; one per GameObject.
 */
using UnityEngine;

/// <summary>
/// Dumper descriptor.
/// </summary>
[DisallowMultipleComponent]
public class DumperDescriptor : MachineryDescriptor
{
    [NotNull]
    public Transform dumpAxis;
    public TelescopicCylinder telescopicCylinder;
}
