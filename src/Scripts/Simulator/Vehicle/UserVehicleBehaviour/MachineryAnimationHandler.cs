/*
 * Shared transform helpers for the machinery animation handlers. UpdateCylinder aims a cylinder
 * body at its link and snaps the piston onto that link. UpdateBellcrank uses a caller-owned
 * TriangleSolver to find the joint where a bellcrank's two arms meet and turns both arms toward
 * it. UpdateTelescopicCylinder aims the body and then places the chained pistons stage by stage.
 * Every helper writes transforms directly and expects the driving axes to have been posed earlier
 * in the frame.
 */
using UnityEngine;
using static MachineryDescriptor;

namespace TellaDor.Vehicles
{
    public abstract class MachineryAnimationHandler : BaseUserVehicleBehaviour
    {
        protected void UpdateCylinder(Cylinder cylinder)
        {
            // The up hint is perpendicular to both the cylinder line and the axis' right vector,
            // so the body turns toward the link while keeping its hinge axis in place.
            var forwards = Vector3.Cross(cylinder.link.position - cylinder.axis.position, cylinder.axis.right);
            cylinder.axis.LookAt(cylinder.link, forwards);
            // Piston end sits exactly on the link, so the visible stroke follows the distance
            // between axis and link.
            cylinder.piston.position = cylinder.link.position;
        }

        protected void UpdateBellcrank(Bellcrank bellcrank, TriangleSolver triangleSolver, Vector3 up, float bellcrankRotationCorrector)
        {
            var bellcrankPosition                       = bellcrank.axis.position;
            var bellcrankLength                         = bellcrank.bellcrankLength;
            var bucketPosition                          = bellcrank.bucketAxis.position;
            var bellcrankBucketLength                   = bellcrank.bellcrankBucketLength;

            // Inputs are the two pivots and the two arm lengths; PointC is then read as the joint
            // where the arms meet.
            triangleSolver.Update(bellcrankPosition, bellcrankLength, bucketPosition, bellcrankBucketLength, up);

            var solvedBoomBellcrankJoint                = triangleSolver.PointC;
            // Both parts look at the same joint with the same up hint, so they stay in one plane.
            bellcrank.axis.LookAt(solvedBoomBellcrankJoint, bellcrankRotationCorrector * triangleSolver.Dir);
            bellcrank.bucketAxis.LookAt(solvedBoomBellcrankJoint, bellcrankRotationCorrector * triangleSolver.Dir);
        }

        protected void UpdateTelescopicCylinder(TelescopicCylinder telescopicCylinder)
        {
            UpdateCylinder(telescopicCylinder);
            UpdatePistons(telescopicCylinder);
        }

        private void UpdateCylinder(TelescopicCylinder telescopicCylinder)
        {
            // Unlike the plain cylinder, the up hint here uses the link's right vector.
            var forwards = Vector3.Cross(telescopicCylinder.link.position - telescopicCylinder.axis.position, telescopicCylinder.link.right);
            telescopicCylinder.axis.LookAt(telescopicCylinder.link, forwards);
        }

        private void UpdatePistons(TelescopicCylinder telescopicCylinder)
        {
            var linkT = telescopicCylinder.link;
            var pistonParentT = telescopicCylinder.axis.transform;

            // Each piston is placed from the previous one, starting at the cylinder body, so array
            // order is the chain order.
            for (int i = 0; i < telescopicCylinder.pistons.Length; i++)
            {
                Piston piston = telescopicCylinder.pistons[i];

                // Distance is measured from the current parent to the link at every step.
                var joinsDist = Vector3.Distance(pistonParentT.position, linkT.position);
                // A shiftable piston stops at the link when the link is closer than the piston's
                // full length. For example, with length 2 and the link 1.5 away it extends 1.5,
                // while a fixed piston always extends the full 2.
                var pistonLength = piston.canShift ? Mathf.Min(joinsDist, piston.length) : piston.length;
                // Placed along the parent's forward axis; the body was aimed at the link just
                // before this runs.
                piston.t.position = pistonParentT.position + pistonParentT.forward * pistonLength;

                pistonParentT = piston.t;
            }
        }

    }
}
