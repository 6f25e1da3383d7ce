/*
 * Stores the per-object colour-mask settings that MaterialCreator applies: four channels (R, G, B,
 * A), each with an enabled flag and a colour list, plus a random-colour flag, a shared colour
 * index, tiling/offset and a target renderer. It also holds data in older layouts: hidden flat
 * per-channel fields on the descriptor, random settings stored inside each channel, and a separate
 * MaterialDescriptorObsolete component. UpdateObsoleteVariables moves that older data into the
 * current fields, and each step is guarded by a flag it clears, so it runs once per descriptor.
 * ChangeDescriptor copies from a MaterialDescriptorObsolete instead, when that component's _update
 * flag is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Graphics
{
    public class MaterialDescriptor : BaseDescriptor
    {
        #region Members
        /// <summary>
        /// Starts true so RevertRandom runs once. RevertRandom or ChangeDescriptor clears it.
        /// </summary>
        [UnityEngine.SerializeField]
        public bool _revertRandom = true;

        /// <summary>
        /// Starts true so UpdateChannels copies the hidden per-channel fields once. UpdateChannels
        /// or ChangeDescriptor clears it.
        /// </summary>
        [UnityEngine.SerializeField]
        public bool _obsolete = true;
        /// <summary>
        /// The older flat layout, hidden in the inspector. UpdateChannels is the only method that
        /// reads these flags and lists, and OnDestroy clears the lists.
        /// </summary>
        [SerializeField, Obsolete, HideInInspector] private bool _channelREnabled = true;
        [UnityEngine.SerializeField]
        [Obsolete, HideInInspector]
        private List<Color> _colorMaskR = new List<Color>();
        [SerializeField, Obsolete, HideInInspector] private bool _channelGEnabled = true;
        [SerializeField, Obsolete, HideInInspector] private List<Color> _colorMaskG = new List<Color>();
        [SerializeField, Obsolete, HideInInspector] private bool _channelBEnabled = true;
        [SerializeField, Obsolete, HideInInspector] private List<Color> _colorMaskB = new List<Color>();
        [UnityEngine.SerializeField]
        [Obsolete, HideInInspector]
        private bool _channelAEnabled = true;
        [UnityEngine.SerializeField]
        [Obsolete, HideInInspector]
        private List<Color> _colorMaskA = new List<Color>();
        /// <summary>
        /// The current per-channel data that MaterialCreator reads. Each channel starts disabled
        /// with an empty list.
        /// </summary>
        [SerializeField] private MaterialDescriptorChannel _rChannel = new MaterialDescriptorChannel();
        [SerializeField] private MaterialDescriptorChannel _gChannel = new MaterialDescriptorChannel();
        [SerializeField] private MaterialDescriptorChannel _bChannel = new MaterialDescriptorChannel();
        [SerializeField] private MaterialDescriptorChannel _aChannel = new MaterialDescriptorChannel();

        /// <summary>
        /// One index shared by all channel lists. MaterialCreator falls back to 0 for any channel
        /// whose list is shorter.
        /// </summary>
        [SerializeField, HideInInspector] private bool _randomColor;
        [SerializeField, HideInInspector] private int  _blockColorElement;        
        [SerializeField, HideInInspector] private Vector2 _tilingColorMask = new Vector2(1f, 1f);
        [SerializeField, HideInInspector] private Vector2 _offsetColorMask = new Vector2(0f, 0f);

        [HideInInspector, SerializeField] private Renderer _renderer;
        #endregion

        #region Properties

        public MaterialDescriptorChannel RChannel { get { return _rChannel; } }
        public MaterialDescriptorChannel GChannel { get { return _gChannel; } }
        public MaterialDescriptorChannel BChannel { get { return _bChannel; } }
        public MaterialDescriptorChannel AChannel { get { return _aChannel; } }

        public bool RandomColor
        {
            get { return _randomColor; }
            set { _randomColor = value; }
        }
        
        public int BlockColorElement
        {
            get { return _blockColorElement; }
            set { _blockColorElement = value; }
        }

        public Vector2 TilingColorMask
        {
            get { return _tilingColorMask; }
            set { _tilingColorMask = value; }
        }

        public Vector2 OffsetColorMask
        {
            get { return _offsetColorMask; }
            set { _offsetColorMask = value; }
        }

        public Renderer Renderer
        {
            get { return _renderer; }
            set { _renderer = value; }
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor, so the renderer is
        /// filled in from the hierarchy at that moment.
        /// </summary>
        private void Reset()
        {
            GetRenderer();
        }

        /// <summary>
        /// Serializable so each channel's flag and colour list appear nested in the inspector.
        /// </summary>
        [Serializable]
        public class MaterialDescriptorChannel
        {
            [SerializeField] private bool _channelEnabled = false;
            /// <summary>
            /// The older per-channel home of the random flag and index. RevertRandom copies them
            /// from the first enabled channel back onto the descriptor.
            /// </summary>
            [SerializeField, Obsolete, HideInInspector] public bool _randomColorObsolete = false;
            [SerializeField, Obsolete, HideInInspector] public int _blockColorElementObsolete = 0;
            [SerializeField] private List<Color> _colorMask = new List<Color>();           

            public bool ChannelEnabled
            {
                get { return _channelEnabled; }
                set { _channelEnabled = value; }
            }

            public List<Color> ColorMask
            {
                get { return _colorMask; }
                set { _colorMask = value; }
            }

            ~MaterialDescriptorChannel()
            {
                _colorMask.Clear();
                _colorMask = null;
            }
        }

        #endregion

        /// <summary>
        /// Fills _renderer lazily from GetComponentInChildren, which checks this object before its
        /// children, and returns it. Unity's == treats a destroyed renderer as null, so that case
        /// triggers a new search. The result is still null when no Renderer exists.
        /// </summary>
        public Renderer GetRenderer()
        {
            if (Renderer == null)
            {
                _renderer = GetComponentInChildren<Renderer>();
            }
            return Renderer;
        }

        /// <summary>
        /// Checks only the stored field and does not search children. The descriptor fails with a
        /// message when no renderer is assigned.
        /// </summary>
        public override bool ValidateDescriptor()
        {
            if (ObjectUtil.IsNull(_renderer))
            {
                ValidateMsg = "There is no renderer attached to ColorMaskDescriptor. Please fill";
                return false;
            }

            return base.ValidateDescriptor();
        }

        /// <summary>
        /// After UpdateChannels these are the same List objects the channels hold, so clearing them
        /// here also empties the channel lists.
        /// </summary>
        private void OnDestroy()
        {
            _colorMaskR.Clear();
            _colorMaskR = null;
            _colorMaskG.Clear();
            _colorMaskG = null;
            _colorMaskB.Clear();
            _colorMaskB = null;
            _colorMaskA.Clear();
            _colorMaskA = null;
        }

        #region Obsolete methods

        /// <summary>
        /// The || short-circuits: when UpdateChannels does work, RevertRandom waits for the next
        /// call. Example for an old asset with both flags true: the first call copies the channels
        /// and returns true, the second reverts the random settings and returns true, and the third
        /// returns false.
        /// </summary>
        public bool UpdateObsoleteVariables()
        {
            return UpdateChannels() || RevertRandom();
        }
        
        /// <summary>
        /// Copies everything from an old-style component only when its _update flag is set. It then
        /// clears both legacy flags, so UpdateObsoleteVariables returns false afterwards. The
        /// colour lists are assigned by reference, so both components share the same List objects.
        /// </summary>
        public bool ChangeDescriptor(MaterialDescriptorObsolete materialDescriptorObsolete)
        {
            if (!materialDescriptorObsolete._update) return false;
            
            RChannel.ColorMask = materialDescriptorObsolete.ColorMaskR;
            GChannel.ColorMask = materialDescriptorObsolete.ColorMaskG;
            BChannel.ColorMask = materialDescriptorObsolete.ColorMaskB;
            AChannel.ColorMask = materialDescriptorObsolete.ColorMaskA;
            RChannel.ChannelEnabled = materialDescriptorObsolete.ChannelREnabled;
            GChannel.ChannelEnabled = materialDescriptorObsolete.ChannelGEnabled;
            BChannel.ChannelEnabled = materialDescriptorObsolete.ChannelBEnabled;
            AChannel.ChannelEnabled = materialDescriptorObsolete.ChannelAEnabled;
            RandomColor = materialDescriptorObsolete.RandomColor;
            BlockColorElement = materialDescriptorObsolete.BlockColorElement;
            OffsetColorMask = materialDescriptorObsolete.OffsetColorMask;
            Renderer = materialDescriptorObsolete.Renderer;

            _revertRandom = false;
            _obsolete = false;
            return true;
        }

        
        /// <summary>
        /// Assigns the hidden lists into the channels by reference and copies the enabled flags.
        /// Once _obsolete is cleared it returns false and changes nothing.
        /// </summary>
        private bool UpdateChannels()
        {
            if (!_obsolete)
                return false;

            _obsolete = false;
            
            RChannel.ColorMask = _colorMaskR;
            GChannel.ColorMask = _colorMaskG;
            BChannel.ColorMask = _colorMaskB;
            AChannel.ColorMask = _colorMaskA;
            RChannel.ChannelEnabled = _channelREnabled;
            GChannel.ChannelEnabled = _channelGEnabled;
            BChannel.ChannelEnabled = _channelBEnabled;
            AChannel.ChannelEnabled = _channelAEnabled;
            return true;
        }

        /// <summary>
        /// Takes the random flag and index from the first enabled channel, checking R, G, B, A in
        /// the same order SetRandomColor uses. It returns true whenever the flag was set, even with
        /// no channel enabled, in which case only the flag changes.
        /// </summary>
        private bool RevertRandom()
        {
            if (!_revertRandom)
                return false;

            _revertRandom = false;
            
            if (RChannel.ChannelEnabled)
            {
                _randomColor = RChannel._randomColorObsolete;
                _blockColorElement = RChannel._blockColorElementObsolete;
                return true;
            }

            if (GChannel.ChannelEnabled)
            {
                _randomColor = GChannel._randomColorObsolete;
                _blockColorElement = GChannel._blockColorElementObsolete;
                return true;
            }

            if (BChannel.ChannelEnabled)
            {
                _randomColor = BChannel._randomColorObsolete;
                _blockColorElement = BChannel._blockColorElementObsolete;
                return true;
            }

            if (AChannel.ChannelEnabled)
            {
                _randomColor = AChannel._randomColorObsolete;
                _blockColorElement = AChannel._blockColorElementObsolete;
                return true;
            }

            return true;
        }
        #endregion
    }

    /// <summary>
    /// The flat per-channel layout that ChangeDescriptor reads from.
    /// </summary>
    [Obsolete]
    public class MaterialDescriptorObsolete : BaseDescriptor
    {
        #region Members

        /// <summary>
        /// Must be true before ChangeDescriptor will copy from this component.
        /// </summary>
        [SerializeField] public bool _update = false;

        [SerializeField] private Renderer _renderer;

        /// <summary>
        /// Channels here default to enabled, while MaterialDescriptorChannel defaults to disabled.
        /// </summary>
        [SerializeField] private bool _channelREnabled = true;
        [SerializeField] private List<Color> _colorMaskR = new List<Color>();
        [SerializeField] private bool _channelGEnabled = true;
        [SerializeField] private List<Color> _colorMaskG = new List<Color>();
        [SerializeField] private bool _channelBEnabled = true;
        [SerializeField] private List<Color> _colorMaskB = new List<Color>();
        [SerializeField] private bool _channelAEnabled = true;
        [SerializeField] private List<Color> _colorMaskA = new List<Color>();

        [SerializeField] private bool _randomColor;
        [SerializeField] private int _blockColorElement;
        [SerializeField, HideInInspector] private Vector2 _tilingColorMask = new Vector2(1f, 1f);
        [SerializeField] private Vector2 _offsetColorMask = new Vector2(0f, 0f);
        
        #endregion

        #region Properties

        public Renderer Renderer
        {
            get { return _renderer; }
            set { _renderer = value; }
        }

        public bool RandomColor
        {
            get { return _randomColor; }
            set { _randomColor = value; }
        }

        public int BlockColorElement
        {
            get { return _blockColorElement; }
            set { _blockColorElement = value; }
        }

        public List<Color> ColorMaskR
        {
            get { return _colorMaskR; }
        }

        public List<Color> ColorMaskG
        {
            get { return _colorMaskG; }
        }

        public List<Color> ColorMaskB
        {
            get { return _colorMaskB; }
        }

        public List<Color> ColorMaskA
        {
            get { return _colorMaskA; }
        }

        public bool ChannelREnabled
        {
            get { return _channelREnabled; }
        }

        public bool ChannelGEnabled
        {
            get { return _channelGEnabled; }
        }

        public bool ChannelBEnabled
        {
            get { return _channelBEnabled; }
        }

        public bool ChannelAEnabled
        {
            get { return _channelAEnabled; }
        }

        public Vector2 TilingColorMask
        {
            get { return _tilingColorMask; }
            set { _tilingColorMask = value; }
        }

        public Vector2 OffsetColorMask
        {
            get { return _offsetColorMask; }
            set { _offsetColorMask = value; }
        }

        private void Reset()
        {
            GetRenderer();
        }

        #endregion

        /// <summary>
        /// Same lazy lookup as MaterialDescriptor.GetRenderer, but it returns nothing. Callers read
        /// Renderer afterwards.
        /// </summary>
        public void GetRenderer()
        {
            if (Renderer == null)
            {
                _renderer = GetComponentInChildren<Renderer>();
            }
        }

        /// <summary>
        /// Unity's == also treats a destroyed renderer as missing.
        /// </summary>
        public override bool ValidateDescriptor()
        {
            if(_renderer == null)
            {
                ValidateMsg = "There is no renderer attached to ColorMaskDescriptor. Please fill";
                return false;
            }
            return base.ValidateDescriptor();
        }
        
        private void OnDestroy()
        {
            _colorMaskR.Clear();
            _colorMaskR = null;
            _colorMaskG.Clear();
            _colorMaskG = null;
            _colorMaskB.Clear();
            _colorMaskB = null;
            _colorMaskA.Clear();
            _colorMaskA = null;
        }
    }
}
