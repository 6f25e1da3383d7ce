namespace Core.CullingSystem.Behaviours {
    /// <summary>
    /// What a culling volume does to its objects when it becomes visible or not, and when the camera enters or leaves it.
    /// </summary>
    public interface IVolumeBehaviour {

        bool IsVisible { get; }

        bool IsInsideVolume { get; }

        void OnSetVisibleBehaviour();

        void OnSetInvisibleBehaviour();

        void OnSetInsideBehaviour();

        void OnSetOutsideBehaviour();
    }
}
