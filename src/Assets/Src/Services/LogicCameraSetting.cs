/*
 * Asset configuring a logic camera: camera type, field of view, camera count, look-left and
 * look-right angles, an optional audio source, the screen positions and cull distances to use, and
 * a list of layers each paired with its own camera count. Two properties locate the effects layer
 * within that list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    public class LogicCameraSetting : ScriptableObject
    {
        /// <summary>
        /// One layer entry: the layer asset, how many cameras render it, the screen positions it
        /// overrides, and a tag.
        /// </summary>
        [System.Serializable]
        public struct CameraLayerNumberCameras
        {
            public LogicCameraLayer layer;
            public int numberOfCameras;
            public List<ScreenConfiguration.ScreenPosition> positionsToOverride;
            public string tag;

        }

        public string Id;
        public LOGIC_CAMERAS CameraType;


        /// <summary>
        /// Range attributes only bound the inspector sliders; values set from code are not clamped.
        /// </summary>
        [Range(20, 180)]
        public int FieldOfView = 180;
        [Range(1, 4)]
        public int NumberOfCameras = 3;

        [Range(0, 180)]
        public float lookingLeftDegrees = 35f;
        [Range(0, 180)]
        public float lookingRightDegrees = 20f;

        public bool IncludeAudioSource;
        public ScreenConfiguration.ScreenPosition AudioSourcePosition;

        public List<ScreenConfiguration.ScreenPosition> PositionsToUse = new List<ScreenConfiguration.ScreenPosition>();
        public List<CullingDistance> DistancesToUse = new List<CullingDistance>();
        public List<CameraLayerNumberCameras> CameraLayersWithNumber = new List<CameraLayerNumberCameras>();


        public int EffectsLayerIndex
        {
            get
            {
                // Index of the first entry whose layer type is EFFECTS, or -1; the empty-list
                // check gives the same result the loop would. An entry with a null layer throws
                // NullReferenceException in both properties.
                if (CameraLayersWithNumber.Count == 0)
                {
                    return -1;
                }
                for (int index = 0; index < CameraLayersWithNumber.Count; ++index)
                {
                    if (CameraLayersWithNumber[index].layer.LayerType == LOGIC_CAMERA_LAYER_TYPE.EFFECTS)
                    {
                        return index;
                    }
                }
                return -1;
            }
        }

        public int EffectsLayerNumberOfCameras
        {
            get
            {
                for (int index = 0; index < CameraLayersWithNumber.Count; ++index)
                {
                    if (CameraLayersWithNumber[index].layer.LayerType == LOGIC_CAMERA_LAYER_TYPE.EFFECTS)
                    {
                        return CameraLayersWithNumber[index].numberOfCameras;
                    }
                }
                // Returns -1 when there is no EFFECTS entry, so a caller cannot tell that case
                // apart from an entry whose numberOfCameras is itself -1.
                return -1;
            }
        }


        public override string ToString()
        {
            return string.Format("[LogicCameraSetting: Id={0}, FieldOfView={1}]", Id, FieldOfView);
        }


    }
}
