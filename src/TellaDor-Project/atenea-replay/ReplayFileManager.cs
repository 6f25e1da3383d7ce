using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using TellaDor.Common.ScenarioCommon;
using TellaDor.Configuration;
using TellaDor.Log;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Reads and writes replay files (replay_&lt;SessionID&gt;.smkrz). A replay file is a GZip-compressed binary
    /// stream (strings as BinaryWriter writes them):
    /// "SMKR", version (int);
    /// header: date (dd/MM/yyyy), hour (HH:mm), student name, scenery, vehicle;
    /// exercise: template id, configuration id, title, scenery, exercise time (int), parameter count (int) and
    /// key/value pairs;
    /// replay: last index (int), seconds per index (float), recorder count (int) and, for each recorder, its
    /// stream length (int) and bytes: the recorder ID (short), its default data, then [index (int), sample]... and
    /// the end marker -1 (int).
    /// </summary>
    public class ReplayFileManager
    {
        public const string Extension = "smkrz";
        private const string Magic = "SMKR";
        private const int Version = 1;
        private const int EndMarker = -1;

        [InjectOptional]
        private IConfiguration configuration;

        private readonly IExtendedLogger logger = LogManager.Instance.GetLogger();
        private const string LogTag = "ReplayFileManager";

        private Stream openStream;

        /// <summary>
        /// Header of the replay file read last.
        /// </summary>
        public SessionInfo Session { get; private set; }

        /// <summary>
        /// Raised when Session has been read.
        /// </summary>
        public event Action OnSessionInfoLoaded;

        /// <summary>
        /// The file kept open by ReadExerciseConfigurationAndKeepOpen, positioned at the replay part (last index).
        /// </summary>
        public BinaryReader Reader { get; private set; }

        public static bool Exists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// Reads the header of a replay file and closes it.
        /// </summary>
        public bool ReadHeaderAndClose(string path, out SessionInfo header)
        {
            header = new SessionInfo();
            if (!Exists(path))
            {
                return false;
            }
            try
            {
                using (var reader = OpenReader(path))
                {
                    header = ReadHeader(reader);
                }
                return true;
            }
            catch (Exception e)
            {
                logger.LogError(LogTag, string.Format("Replay file [{0}] could not be read: {1}", path, e.Message));
                return false;
            }
        }

        /// <summary>
        /// Reads the header (Session) and the exercise of a replay file and keeps it open (Reader) for the recordings.
        /// </summary>
        public bool ReadExerciseConfigurationAndKeepOpen(string path, out ReplayExercise exercise)
        {
            exercise = new ReplayExercise();
            Close();
            if (!Exists(path))
            {
                return false;
            }
            try
            {
                Reader = OpenReader(path);
                Session = ReadHeader(Reader);
                exercise = ReadExercise(Reader);
            }
            catch (Exception e)
            {
                logger.LogError(LogTag, string.Format("Replay file [{0}] could not be read: {1}", path, e.Message));
                Close();
                return false;
            }
            if (OnSessionInfoLoaded != null)
            {
                OnSessionInfoLoaded();
            }
            return true;
        }

        /// <summary>
        /// Writes a whole replay file: header, exercise and the recorder streams (each ended with -1 here).
        /// </summary>
        public void Write(string path, SessionInfo header, ReplayExercise exercise, int lastIndex, float secondsPerIndex, IEnumerable<byte[]> recordings)
        {
            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            using (var file = File.Create(path))
            using (var zip = new GZipStream(file, CompressionMode.Compress))
            using (var writer = new BinaryWriter(zip, Encoding.UTF8))
            {
                writer.Write(Magic);
                writer.Write(Version);
                writer.Write(header.Date ?? SessionInfo.EmptyValue);
                writer.Write(header.Hour ?? SessionInfo.EmptyValue);
                writer.Write(header.StudentName ?? SessionInfo.EmptyValue);
                writer.Write(header.Scenery ?? SessionInfo.EmptyValue);
                writer.Write(header.Vehicle ?? SessionInfo.EmptyValue);

                var config = exercise.exerciseConfiguration;
                var template = ObjectUtil.IsNull(config) ? null : config.ExerciseTemplate;
                var baseConfig = config as BaseExerciseConfiguration;
                writer.Write(ObjectUtil.IsNull(template) ? string.Empty : template.Id ?? string.Empty);
                writer.Write(ObjectUtil.IsNull(baseConfig) ? string.Empty : baseConfig.Id ?? string.Empty);
                writer.Write(ObjectUtil.IsNull(baseConfig) || (ObjectUtil.IsNull(template) && config is ExerciseConfiguration) ? string.Empty : baseConfig.Title ?? string.Empty);
                writer.Write(ObjectUtil.IsNull(baseConfig) ? string.Empty : baseConfig.Scenery ?? string.Empty);
                writer.Write(ObjectUtil.IsNull(baseConfig) ? 0 : baseConfig.ExerciseTime);
                var parameters = exercise.ExerciseParams ?? new Dictionary<string, string>();
                writer.Write(parameters.Count);
                foreach (var pair in parameters)
                {
                    writer.Write(pair.Key);
                    writer.Write(pair.Value ?? string.Empty);
                }

                writer.Write(lastIndex);
                writer.Write(secondsPerIndex);
                var streams = new List<byte[]>(recordings);
                writer.Write(streams.Count);
                foreach (var stream in streams)
                {
                    writer.Write(stream.Length + sizeof(int));
                    writer.Write(stream);
                    writer.Write(EndMarker);
                }
            }
        }

        /// <summary>
        /// Reads the replay part of the file kept open by ReadExerciseConfigurationAndKeepOpen: the last index, the
        /// seconds per index and each recorder stream (from its ID to its end marker), and closes the file. A file cut
        /// short or damaged throws (EndOfStreamException, InvalidDataException).
        /// </summary>
        public List<byte[]> ReadRecordings(out int lastIndex, out float secondsPerIndex)
        {
            if (ObjectUtil.IsNull(Reader))
            {
                throw new InvalidOperationException("No replay file is open");
            }
            try
            {
                lastIndex = Reader.ReadInt32();
                secondsPerIndex = Reader.ReadSingle();
                var count = Reader.ReadInt32();
                if (lastIndex < 0 || count < 0)
                {
                    throw new InvalidDataException("Replay file damaged");
                }
                var recordings = new List<byte[]>();
                for (int i = 0; i < count; i++)
                {
                    var length = Reader.ReadInt32();
                    if (length < sizeof(short) + sizeof(int))
                    {
                        throw new InvalidDataException("Replay file damaged");
                    }
                    var recording = Reader.ReadBytes(length);
                    if (recording.Length != length)
                    {
                        throw new EndOfStreamException("Replay file cut short");
                    }
                    recordings.Add(recording);
                }
                return recordings;
            }
            finally
            {
                Close();
            }
        }

        public void Close()
        {
            if (ObjectUtil.IsNotNull(Reader))
            {
                Reader.Close();
                Reader = null;
            }
        }

        private static BinaryReader OpenReader(string path)
        {
            var zip = new GZipStream(File.OpenRead(path), CompressionMode.Decompress);
            var reader = new BinaryReader(zip, Encoding.UTF8);
            if (reader.ReadString() != Magic)
            {
                reader.Close();
                throw new InvalidDataException("Not a replay file");
            }
            var version = reader.ReadInt32();
            if (version != Version)
            {
                reader.Close();
                throw new InvalidDataException(string.Format("Replay file version {0} not supported", version));
            }
            return reader;
        }

        private static SessionInfo ReadHeader(BinaryReader reader)
        {
            var date = reader.ReadString();
            var hour = reader.ReadString();
            var student = reader.ReadString();
            var scenery = reader.ReadString();
            var vehicle = reader.ReadString();
            return new SessionInfo(date, hour, student, scenery, vehicle);
        }

        private ReplayExercise ReadExercise(BinaryReader reader)
        {
            var exercise = new ReplayExercise();
            var templateId = reader.ReadString();
            var configuration = new ExerciseConfiguration(FindTemplate(templateId));
            configuration.Id = reader.ReadString();
            configuration.Title = reader.ReadString();
            configuration.Scenery = reader.ReadString();
            configuration.ExerciseTime = reader.ReadInt32();
            var count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadString();
                exercise.ExerciseParams[key] = reader.ReadString();
            }
            exercise.exerciseConfiguration = configuration;
            return exercise;
        }

        private IExerciseTemplate FindTemplate(string templateId)
        {
            ExerciseTemplate template = null;
            if (ObjectUtil.IsNotNull(configuration) && ObjectUtil.IsNotNull(configuration.ExerciseTemplatesDB) && !string.IsNullOrEmpty(templateId))
            {
                configuration.ExerciseTemplatesDB.TryGetValue(templateId, out template);
            }
            if (ObjectUtil.IsNull(template))
            {
                logger.LogWarning(LogTag, string.Format("Exercise template [{0}] of the replay not found", templateId));
                // None of the configuration's: a Training Manager exercise's, its .tm's. The replay needs its id alone (the title,
                // scenery, time and parameters are the file's).
                template = new ExerciseTemplate(templateId, string.Empty, string.Empty);
            }
            return template;
        }
    }
}
