/*
 * Defines the XML message bodies for login, logout, session begin, session end and exercise info,
 * each mapped by XmlSerializer attributes onto a root element and upper-case child elements.
 * Requests carry the simulator identity as a nested SIM_INFO block built from SimulatorInfo, plus
 * student and instructor identifiers. Responses carry RETURN_CODE and RETURN_MESSAGE strings, and
 * some add a session id, profiles, exercise data or a grade string. Every class overrides ToString
 * to give a one-line dump of its members for logging.
 */
using TellaDor.Log;
using System.Xml.Serialization;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Serialized as LOGIN_REQUEST. The fingerprint, BIO, WSQ and CPF values come in student and
    /// instructor pairs. XmlSerializer leaves out any member that is null, so only the values that
    /// are set reach the XML.
    /// </summary>
    [XmlRootAttribute("LOGIN_REQUEST")]
    public class LoginRequest
    {
        /// <summary>
        /// Written as a SIM_INFO child holding SERIAL_NUMBER, HWID and SIM_IP. The same
        /// SimulatorInfo type shapes the simulator block in every request that has one.
        /// </summary>
        [XmlElementAttribute("SIM_INFO")]
        public SimulatorInfo simInfo;

        [XmlElementAttribute("STUDENT_FINGERPRINT")]
        public string StudentFingerprint;

        [XmlElementAttribute("INSTRUCTOR_FINGERPRINT")]
        public string InstructorFingerprint;

        [XmlElementAttribute("STUDENT_BIO")]
        public string StudentBIO;

        [XmlElementAttribute("INSTRUCTOR_BIO")]
        public string InstructorBIO;

        [XmlElementAttribute("STUDENT_WSQ")]
        public string StudentWSQ;

        [XmlElementAttribute("INSTRUCTOR_WSQ")]
        public string InstructorWSQ;

        [XmlElementAttribute("STUDENT_CPF")]
        public string StudentCPF;

        [XmlElementAttribute("INSTRUCTOR_CPF")]
        public string InstructorCPF;

        public override string ToString()
        {
            // string.Format shows null arguments as empty text, so unset members appear blank
            // after the equals sign. simInfo is expanded through SimulatorInfo.ToString.
            return string.Format("[LoginMessage: simInfo={0}, StudentFingerprint={1}, InstructorFingerprint={2}, StudentBIO={3}, InstructorBIO={4}, StudentWSQ={5}, InstructorWSQ={6}, StudentCPF={7}, InstructorCPF={8}]", simInfo, StudentFingerprint, InstructorFingerprint, StudentBIO, InstructorBIO, StudentWSQ, InstructorWSQ, StudentCPF, InstructorCPF);
        }
    }

    /// <summary>
    /// Holds the simulator identity used by LoginRequest, LogoutRequest and both session requests.
    /// It derives from Unity's ScriptableObject and has no XmlRoot, so its element name comes from
    /// the attribute on the member that refers to it.
    /// </summary>
    public class SimulatorInfo : ScriptableObject
    {
        [XmlElementAttribute("SERIAL_NUMBER")]
        public string SerialNumber;

        [XmlElementAttribute("HWID")]
        public string HWID;

        [XmlElementAttribute("SIM_IP")]
        public string IP;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create this object when it
        /// reads SIM_INFO.
        /// </summary>
        public SimulatorInfo() { }

        /// <summary>
        /// Sets all three members in one step, with the arguments taken in order as SerialNumber,
        /// HWID and IP.
        /// </summary>
        public SimulatorInfo(string serialNumber, string hWID, string iP)
        {
            SerialNumber = serialNumber;
            HWID = hWID;
            IP = iP;
        }

        public override string ToString()
        {
            return string.Format("[SimulatorInfo: SerialNumber={0}, HWID={1}, IP={2}]", SerialNumber, HWID, IP);
        }
    }

    /// <summary>
    /// Read from LOGIN_RESPONSE. Any element missing from the reply leaves its member null, and
    /// ReturnCode is kept as text rather than parsed.
    /// </summary>
    [XmlRootAttribute("LOGIN_RESPONSE")]
    public class LoginResponse
    {
        [XmlElementAttribute("RETURN_CODE")]
        public string ReturnCode;

        [XmlElementAttribute("RETURN_MESSAGE")]
        public string ReturnMessage;

        [XmlElementAttribute("SESSION_ID")]
        public string SessionID;

        /// <summary>
        /// The student and instructor profiles share the BaseStudent type and differ only in
        /// element name.
        /// </summary>
        [XmlElementAttribute("STUDENT_PROFILE")]
        public BaseStudent StudentProfile;

        [XmlElementAttribute("INSTRUCTOR_PROFILE")]
        public BaseStudent InstructorProfile;

        [XmlElementAttribute("FREE_EXERCISE")]
        public FreeExercise freeExercise;

        /// <summary>
        /// FREE_EXERCISE, EXERCISES and SCHEDULED_EXERCISE each map to one nested object. A reply
        /// without one of them leaves that member null.
        /// </summary>
        [XmlElementAttribute("EXERCISES")]
        public Exercises exercises;

        [XmlElementAttribute("SCHEDULED_EXERCISE")]  //necesario
        public ScheduledExercise scheduledExercise;

        public override string ToString()
        {
            return string.Format("[LoginResponse: ReturnCode={0}, ReturnMessage={1}, SessionID={2}, StudentProfile={3}, InstructorProfile={4}, freeExercise={5}, exercises={6}, scheduledExercise={7}]", ReturnCode, ReturnMessage, SessionID, StudentProfile, InstructorProfile, freeExercise, exercises, scheduledExercise);
        }
    }

    /// <summary>
    /// Identifies only the student, by id, fingerprint and CPF, next to the simulator block. No
    /// instructor fields are sent here.
    /// </summary>
    [XmlRootAttribute("LOGOUT_REQUEST")]
    public class LogoutRequest
    {
        [XmlElementAttribute("SIM_INFO")]
        public SimulatorInfo simInfo;

        [XmlElementAttribute("STUDENT_ID")]
        public string StudentID;

        [XmlElementAttribute("STUDENT_FINGERPRINT")]
        public string StudentFingerprint;

        [XmlElementAttribute("STUDENT_CPF")]
        public string StudentCPF;

        public override string ToString()
        {
            return string.Format("[LogoutRequest: simInfo={0}, StudentID={1}, StudentFingerprint={2}, StudentCPF={3}]", simInfo, StudentID, StudentFingerprint, StudentCPF);
        }
    }

    [XmlRootAttribute("LOGOUT_REQUEST")]
    public class LogoutResponse
    {
        /// <summary>
        /// These are auto-properties with both get and set because XmlSerializer must assign a
        /// property when reading and read it when writing.
        /// </summary>
        [XmlElementAttribute("RETURN_CODE")]
        public string ReturnCode { get; set; }

        [XmlElementAttribute("RETURN_MESSAGE")]
        public string ReturnMessage { get; set; }

        public override string ToString()
        {
            return string.Format("[LogoutResponse: ReturnCode={0}, ReturnMessage={1}]", ReturnCode, ReturnMessage);
        }
    }

    /// <summary>
    /// Root SESSION_BEGIN_REQUEST. It sends both a SessionID and an ExerciseID, along with an
    /// optional EXERCISE_CONFIG block.
    /// </summary>
    [XmlRootAttribute("SESSION_BEGIN_REQUEST")]
    public class SessionBeginRequestMessage
    {
        [XmlElementAttribute("SIM_INFO")]
        public SimulatorInfo SimulatorInfo { get; set; }

        [XmlElementAttribute("STUDENT_ID")]
        public string StudentID { get; set; }

        [XmlElementAttribute("INSTRUCTOR_ID")]
        public string InstructorID { get; set; }

        [XmlElementAttribute("STUDENT_FINGERPRINT")]
        public string StudentFingerprint { get; set; }

        [XmlElementAttribute("INSTRUCTOR_FINGERPRINT")]
        public string InstructorFingerprint { get; set; }

        [XmlElementAttribute("STUDENT_CPF")]
        public string StudentCPF { get; set; }

        [XmlElementAttribute("INSTRUCTOR_CPF")]
        public string InstructorCPF { get; set; }

        [XmlElementAttribute("EXERCISE_ID")]
        public string ExerciseID { get; set; }

        [XmlElementAttribute("SESSION_ID")]
        public string SessionID { get; set; }

        [XmlElementAttribute("EXERCISE_CONFIG")]
        public ExerciseConfig ExerciseConfig { get; set; }

        /// <summary>
        /// Returns true only when ObjectUtil.IsNotNull reports ExerciseConfig as set. No other
        /// member affects the result.
        /// </summary>
        public bool ShouldSerializeLectureExercise()
        {
            return ObjectUtil.IsNotNull(ExerciseConfig);
        }

        /// <summary>
        /// Gives the same answer as ShouldSerializeLectureExercise, since both depend on
        /// ExerciseConfig alone.
        /// </summary>
        public bool ShouldSerializeFreeExercise()
        {
            return ObjectUtil.IsNotNull(ExerciseConfig);
        }

        public override string ToString()
        {
            // Unlike the bracketed formats in the other classes, this one writes name: value pairs
            // with no class prefix.
            return string.Format("SimulatorInfo: {0}, StudentID: {1}, InstructorID: {2}, StudentFingerprint: {3}, InstructorFingerprint: {4}, StudentCPF: {5}, InstructorCPF: {6}, ExerciseID: {7}, SessionID: {8}, ExerciseConfig: {9}", SimulatorInfo, StudentID, InstructorID, StudentFingerprint, InstructorFingerprint, StudentCPF, InstructorCPF, ExerciseID, SessionID, ExerciseConfig);
        }
    }

    [XmlRootAttribute("SESSION_BEGIN_RESPONSE")]
    public class SessionBeginResponseMessage
    {
        [XmlElementAttribute("RETURN_CODE")]
        public string ReturnCode { get; set; }

        [XmlElementAttribute("RETURN_MESSAGE")]
        public string ReturnMessage { get; set; }

        /// <summary>
        /// SESSION_ID here uses the same element name as the SessionID members of the session begin
        /// and end requests.
        /// </summary>
        [XmlElementAttribute("SESSION_ID")]
        public string SessionID { get; set; }

        public override string ToString()
        {
            return string.Format("[SessionBeginResponse: Return Code={0}, ReturnMessage={1}, SessionID={2}]", ReturnCode, ReturnMessage, SessionID);
        }
    }

    /// <summary>
    /// Reports how a session ended. Status, BeginTime and EndTime are plain strings, so their
    /// format is whatever the caller puts in, and the results travel under EXERCISE_RESULT.
    /// </summary>
    [XmlRootAttribute("SESSION_END_REQUEST")]
    public class SessionEndRequestMessage
    {
        [XmlElementAttribute("SIM_INFO")]
        public SimulatorInfo SimulatorInfo { get; set; }

        [XmlElementAttribute("STUDENT_ID")]
        public string StudentID { get; set; }

        [XmlElementAttribute("INSTRUCTOR_ID")]
        public string InstructorID { get; set; }

        [XmlElementAttribute("STUDENT_FINGERPRINT")]
        public string StudentFingerprint { get; set; }

        [XmlElementAttribute("INSTRUCTOR_FINGERPRINT")]
        public string InstructorFingerprint { get; set; }

        [XmlElementAttribute("STUDENT_CPF")]
        public string StudentCPF { get; set; }

        [XmlElementAttribute("INSTRUCTOR_CPF")]
        public string InstructorCPF { get; set; }

        [XmlElementAttribute("SESSION_ID")]
        public string SessionID { get; set; }

        [XmlElementAttribute("STATUS")]
        public string Status { get; set; }

        [XmlElementAttribute("BEGIN_TIME")]
        public string BeginTime { get; set; }

        [XmlElementAttribute("END_TIME")]
        public string EndTime { get; set; }

        [XmlElementAttribute("EXERCISE_RESULT")]
        public ExerciseResults ExerciseResults { get; set; }

        /// <summary>
        /// True exactly when ObjectUtil.IsNotNull reports ExerciseResults as set.
        /// </summary>
        public bool ShouldSerializeFreeExerciseResults()
        {
            return ObjectUtil.IsNotNull(ExerciseResults);
        }

        public override string ToString()
        {
            return string.Format("SimulatorInfo: {0}, StudentID: {1}, InstructorID: {2}, StudentFingerprint: {3}, InstructorFingerprint: {4}, StudentCPF: {5}, InstructorCPF: {6}, SessionID: {7}, Status: {8}, BeginTime: {9}, EndTime: {10}, ExerciseResults: {11}", SimulatorInfo, StudentID, InstructorID, StudentFingerprint, InstructorFingerprint, StudentCPF, InstructorCPF, SessionID, Status, BeginTime, EndTime, ExerciseResults);
        }
    }

    [XmlRootAttribute("SESSION_END_RESPONSE")]
    public class SessionEndResponseMessage
    {
        [XmlElementAttribute("RETURN_CODE")]
        public string ReturnCode { get; set; }

        [XmlElementAttribute("RETURN_MESSAGE")]
        public string ReturnMessage { get; set; }

        /// <summary>
        /// EXERCISE_CALIFICATION arrives as text, and this class does no parsing or range checking
        /// on it.
        /// </summary>
        [XmlElementAttribute("EXERCISE_CALIFICATION")]
        public string ExerciseCalification { get; set; }

        public override string ToString()
        {
            return string.Format("[SessionEndResponse: Return Code={0}, ReturnMessage={1}, ExerciseCalification={2}]", ReturnCode, ReturnMessage, ExerciseCalification);
        }
    }

    /// <summary>
    /// The smallest message here: a single EXERCISE_ID under EXERCISE_INFO_REQUEST.
    /// </summary>
    [XmlRootAttribute("EXERCISE_INFO_REQUEST")]
    public class ExerciseInfoRequest
    {
        [XmlElementAttribute("EXERCISE_ID")]
        public string ExerciseID { get; set; }

        public override string ToString()
        {
            return string.Format("ExerciseInfoRequest =[ExerciseID: {0}]", ExerciseID);
        }
    }

    /// <summary>
    /// Root EXERCISE_INFO_RESPONSE. It returns the exercise type and a TM_FILEPATH string, plus the
    /// same ExerciseConfig type that SessionBeginRequestMessage sends, so one config shape serves
    /// both directions.
    /// </summary>
    [XmlRootAttribute("EXERCISE_INFO_RESPONSE")]
    public class ExerciseInfoResponse
    {
        [XmlElementAttribute("RETURN_CODE")]
        public string ReturnCode { get; set; }

        [XmlElementAttribute("RETURN_MESSAGE")]
        public string ReturnMessage { get; set; }

        [XmlElementAttribute("EXERCISE_TYPE")]
        public string ExerciseType { get; set; }

        [XmlElementAttribute("TM_FILEPATH")]
        public string TMFilePath { get; set; }

        [XmlElementAttribute("EXERCISE_CONFIG")]
        public ExerciseConfig ExerciseConfig { get; set; }

        public override string ToString()
        {
            return string.Format("ExerciseInfoResponse =[ReturnCode: {0}, ReturnMessage: {1}, ExerciseType: {2}, TMFilePath: {3}, ExerciseConfig: {4}", ReturnCode, ReturnMessage, ExerciseType, TMFilePath, ExerciseConfig);
        }
    }
}
