/*
 * A ScriptableObject asset that holds named sets of rearview camera settings and exposes each
 * setting through a read-only property over a serialized field. Each Sets entry carries an id,
 * culling mask, field of view, clip planes, frame-rate bounds and two per-layer cull distance
 * tables. RearviewService loads the asset from Resources under the name "RearviewsConfigurations".
 * It then applies the first set whose ConfigurationId equals a rearview descriptor's IdConfig.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using TellaDor.Configuration;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    [Serializable]
    public class RearviewConfiguration : ScriptableObject
    {
        [SerializeField]
        private List<Sets> _setsRearviews = new List<Sets>(1);
        public List<Sets> SetsRearviews
        {
            get => _setsRearviews;
        }

        [Serializable]
        public class Sets
        {
            [SerializeField]
            [Tooltip("Intensidad del ambiente de marmoset")]
            private string _configurationId = "NewSet";
            /// <summary>
            /// Compared with plain string equality against RearviewDescriptor.IdConfig, so case and
            /// spacing must match exactly; with duplicate ids only the earlier set in the list is
            /// ever chosen.
            /// </summary>
            public string ConfigurationId
            {
                get => _configurationId;
            }

            [SerializeField]
            [Tooltip("Intensidad del ambiente de marmoset")]
            private LayerMask _cullingMask;
            /// <summary>
            /// LayerMask converts implicitly to its int bit mask, which is the form
            /// Camera.cullingMask takes.
            /// </summary>
            public int CullingMask
            {
                get => _cullingMask;
            }

            [SerializeField]
            [Tooltip("Intensidad del ambiente de marmoset")]
            [Range(1, 179)]
            private int _FOV;
            public int Fov
            {
                get => _FOV;
            }

            [Tooltip("Intensidad del ambiente de marmoset")]
            [SerializeField]
            private float _near;
            public float Near
            {
                get => _near;
            }

            [SerializeField]
            [Tooltip("Intensidad del ambiente de marmoset")]
            private float _far;
            public float Far
            {
                get => _far;
            }

            [SerializeField]
            [Tooltip("Mínimos FPS exigidos. Valor recomendado = 18")]
            private int _minFPSRequired;
            public int MinFpsRequired
            {
                get => _minFPSRequired;
            }

            [Tooltip("Máximos FPS exigidos. Valor recomendado = 30")]
            [SerializeField]
            private int _maxFPSRequired;
            public int MaxFpsRequired
            {
                get => _maxFPSRequired;
            }

            [SerializeField]
            [Tooltip("Cull Distances por capa")]
            private LogicCameraLayerCullDistances _cullDistances;
            /// <summary>
            /// RearviewService copies this table's cullDistances array into
            /// Camera.layerCullDistances, where each entry applies to the layer with that index.
            /// </summary>
            public LogicCameraLayerCullDistances CullDistances
            {
                get => _cullDistances;
            }

            /// <summary>
            /// The shown RearviewService reads only CullDistances when configuring a camera.
            /// </summary>
            [SerializeField]
            [Tooltip("Low Visibility Cull Distances por capa")]
            private LogicCameraLayerCullDistances _lowVisibilitycullDistances;
            public LogicCameraLayerCullDistances LowVisibilitycullDistances
            {
                get => _lowVisibilitycullDistances;
            }
        }
    }
}
