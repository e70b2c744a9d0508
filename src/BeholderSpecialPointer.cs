using RoR2;
using UnityEngine;

namespace Synergies
{
    partial class BeholderSpecial
    {
        /// <summary>
        /// Keeps the laser on the aim: its end sits where the aim meets the world within the
        /// attack's 80-unit reach, or 80 units out when it meets nothing.
        /// </summary>
        private void UpdatePointer()
        {
            if (laserEffect)
            {
                Ray aimRay = GetAimRay();
                laserDirection = aimRay.direction;

                RaycastHit raycastHit;
                if (Physics.Raycast(aimRay, out raycastHit, 80f, LayerIndex.world.mask | LayerIndex.defaultLayer.mask | LayerIndex.entityPrecise.mask))
                {
                    laserPoint.position = raycastHit.point;
                }
                else
                {
                    laserPoint.position = aimRay.GetPoint(80f);
                }

                laserLineComponent.SetPosition(0, parentTransform.position);
                laserLineComponent.SetPosition(1, laserPoint.position);
            }
        }
    }
}
