using System.IO;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Plays back, frame by frame, what a recorder of the same object wrote.
    /// </summary>
    public interface IReplayPlayer
    {
        void InitPlayer();

        void FinishInitialization();

        void LoadData(BinaryReader reader, int lastIndex);

        void Play(int index);

        void Pause();

        void Unpause();
    }
}
