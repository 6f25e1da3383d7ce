// Stand-in for the Socrates training-management server (LMS) that the COM DLL talks SOAP to: it can't be had here,
// so this small replacement answers each request (LOGIN, LOGOUT, EXERCISE_INFO, SESSION_BEGIN, SESSION_END) from what
// the request holds and the little data it keeps: a few trainees (CPF, fingerprint, profile, the exercise scheduled
// for them, the courses of their teaching plan), the exercises they can be given, who is logged in at each simulator,
// and the sessions it was told of, with the results sent at their end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SMKsocratesCOMDLL
{
    public static class SocratesServer
    {
        public const string ASK_FOR_LOGIN = "106";
        public const string UNKNOWN_TRAINEE = "2";
        public const string WRONG_FINGERPRINT = "3";
        public const string UNKNOWN_EXERCISE = "4";
        public const string UNKNOWN_SESSION = "5";
        public const string UNKNOWN_REQUEST = "99";

        public class Trainee
        {
            public string CPF, ID, Name, Gender, Age, Fingerprint, ScheduledExercise;
            public bool FreePractice = true;
            public List<Course> TeachingPlan = new List<Course>();
        }

        /// <summary>A course of a teaching plan: the exercises it gives, by id.</summary>
        public class Course
        {
            public string ID, Name, Description;
            public List<string> Exercises = new List<string>();
        }

        /// <summary>An exercise; a teaching plan's Training Manager one (Type "1") has its .tm, downloaded under the simulator's StreamingAssets.</summary>
        public class Exercise
        {
            public string ID, Name, Description, Type = "0", TMFilePath;
            public Dictionary<string, string> Parameters = new Dictionary<string, string>();
        }

        public class Session
        {
            public string ID, StudentID, ExerciseID, Status, BeginTime, EndTime, Calification;
            public XElement Configuration, Results;
            public bool Ended { get { return EndTime != null; } }
        }

        public static readonly List<Trainee> Trainees = new List<Trainee>
        {
            new Trainee { CPF = "11111111111", ID = "T-1", Name = "Ana Free", Gender = "1", Age = "24", Fingerprint = "FIR-ANA" },
            new Trainee { CPF = "22222222222", ID = "T-2", Name = "Bruno Scheduled", Gender = "0", Age = "31", ScheduledExercise = "EX-1", FreePractice = false },
            new Trainee
            {
                CPF = "33333333333", ID = "T-3", Name = "Carla Plan", Gender = "1", Age = "27", FreePractice = false,
                TeachingPlan = { new Course { ID = "C-1", Name = "Heavy vehicles", Description = "The truck on the test track", Exercises = { "EX-1", "EX-2" } } },
            },
            new Trainee { CPF = "44444444444", ID = "T-4", Name = "Diego Limiter", Gender = "0", Age = "45", ScheduledExercise = "EX-3", FreePractice = false },
        };

        public static readonly List<Exercise> Exercises = new List<Exercise>
        {
            new Exercise
            {
                ID = "EX-1", Name = "Truck on the test track", Description = "Drive the truck and its trailer round the test track",
                Parameters = { { "SCENARIO", "Testland" }, { "VEHICLE_TYPE", "MERCEDES_ACTROS_TRAILER" }, { "WEATHER_TYPE", "SUNNY" }, { "SESSION_TIME", "1800" } }
            },
            new Exercise
            {
                ID = "EX-2", Name = "Round the cones", Description = "Drive round each cone three times", Type = "1", TMFilePath = "TrainingManager/TM_PLAN_1/TM_PLAN_1.tm",
                Parameters = { { "SCENARIO", "Testland" }, { "VEHICLE_TYPE", "MERCEDES_ACTROS_TRAILER" }, { "SESSION_TIME", "3600" } }
            },
            new Exercise
            {
                ID = "EX-3", Name = "The bus with its speed limiter", Description = "Drive the bus with its speed limiter on",
                Parameters = { { "SCENARIO", "Testland" }, { "VEHICLE_TYPE", "MERCEDES_CITARO" }, { "TRANSMISSION_TYPE", "AUTOMATIC" }, { "TRAFFIC_INTENSITY", "0.00" }, { "SPEED_LIMITER", "ACTIVATE" }, { "SESSION_TIME", "1800" } }
            },
        };

        public static readonly List<Session> Sessions = new List<Session>();

        /// <summary>The trainee logged in at each simulator (by HWID).</summary>
        public static readonly Dictionary<string, Trainee> LoggedIn = new Dictionary<string, Trainee>();

        /// <summary>The answer of the server to one request (an XML document).</summary>
        public static string Answer(string request)
        {
            XElement message;
            try
            {
                message = XDocument.Parse(request).Root;
            }
            catch (Exception e)
            {
                return Reply("ERROR_RESPONSE", UNKNOWN_REQUEST, "Request is not XML: " + e.Message).ToString();
            }

            switch (message.Name.LocalName)
            {
                case "LOGIN_REQUEST":
                    return Login(message).ToString();
                case "LOGOUT_REQUEST":
                    return Logout(message).ToString();
                case "EXERCISE_INFO_REQUEST":
                    return ExerciseInfo(message).ToString();
                case "SESSION_BEGIN_REQUEST":
                    return BeginSession(message).ToString();
                case "SESSION_END_REQUEST":
                    return EndSession(message).ToString();
                default:
                    return Reply("ERROR_RESPONSE", UNKNOWN_REQUEST, "Unknown request " + message.Name.LocalName).ToString();
            }
        }

        private static XElement Login(XElement request)
        {
            string simulator = Value(request.Element("SIM_INFO"), "HWID") ?? string.Empty;
            string cpf = Value(request, "STUDENT_CPF");
            Trainee trainee;
            if (string.IsNullOrEmpty(cpf))
            {
                // The initial login: a trainee still logged in at this simulator goes on, anyone else is asked to log in.
                if (!LoggedIn.TryGetValue(simulator, out trainee))
                {
                    return Reply("LOGIN_RESPONSE", ASK_FOR_LOGIN, "Ask for login");
                }
            }
            else
            {
                trainee = Trainees.FirstOrDefault(t => t.CPF == cpf);
                if (trainee == null)
                {
                    return Reply("LOGIN_RESPONSE", UNKNOWN_TRAINEE, "Trainee [" + cpf + "] is not registered");
                }

                string fingerprint = Value(request, "STUDENT_FINGERPRINT");
                if (!string.IsNullOrEmpty(fingerprint) && fingerprint != trainee.Fingerprint)
                {
                    return Reply("LOGIN_RESPONSE", WRONG_FINGERPRINT, "The fingerprint does not match trainee [" + cpf + "]");
                }
            }

            LoggedIn[simulator] = trainee;
            XElement response = Reply("LOGIN_RESPONSE", "0", "Login OK");
            response.Add(new XElement("SESSION_ID", "L-" + trainee.ID + "-" + UniqueStamp(DateTime.Now)),
                new XElement("STUDENT_PROFILE",
                    new XElement("STUDENT_NAME", trainee.Name),
                    new XElement("STUDENT_GENDER", trainee.Gender),
                    new XElement("STUDENT_AGE", trainee.Age),
                    new XElement("STUDENT_ID", trainee.ID)),
                new XElement("FREE_EXERCISE", new XElement("FREE_EXERCISE_STATE", trainee.FreePractice ? "0" : "1")));
            if (trainee.TeachingPlan.Count > 0)
            {
                response.Add(new XElement("EXERCISES", new XElement("EXERCISE_STATE", "0"), new XElement("COURSES", trainee.TeachingPlan.Select(course =>
                    new XElement("COURSE", new XElement("COURSE_ID", course.ID), new XElement("COURSE_NAME", course.Name), new XElement("COURSE_DESCRIPTION", course.Description),
                        new XElement("EXERCISES", Exercises.Where(e => course.Exercises.Contains(e.ID)).Select(e => new XElement("EXERCISE",
                            new XElement("EXERCISE_ID", e.ID), new XElement("EXERCISE_NAME", e.Name), new XElement("EXERCISE_DESCRIPTION", e.Description),
                            new XElement("EXERCISE_TYPE", e.Type), new XElement("EXERCISE_CALIFICATION", "-1")))))))));
            }

            Exercise scheduled = Exercises.FirstOrDefault(e => e.ID == trainee.ScheduledExercise);
            if (scheduled != null)
            {
                response.Add(new XElement("SCHEDULED_EXERCISE", Configuration(scheduled)));
            }

            return response;
        }

        private static XElement Logout(XElement request)
        {
            string simulator = Value(request.Element("SIM_INFO"), "HWID");
            foreach (string loggedIn in LoggedIn.Keys.Where(s => simulator == null || s == simulator).ToList())
            {
                LoggedIn.Remove(loggedIn);
            }

            return Reply("LOGOUT_RESPONSE", "0", "Logout OK");
        }

        private static XElement ExerciseInfo(XElement request)
        {
            string id = Value(request, "EXERCISE_ID");
            Exercise exercise = Exercises.FirstOrDefault(e => e.ID == id);
            if (exercise == null)
            {
                return Reply("EXERCISE_INFO_RESPONSE", UNKNOWN_EXERCISE, "Exercise [" + id + "] is not registered");
            }

            XElement response = Reply("EXERCISE_INFO_RESPONSE", "0", exercise.Name);
            response.Add(new XElement("EXERCISE_TYPE", exercise.Type), new XElement("TM_FILEPATH", exercise.TMFilePath == null ? string.Empty : Path.Combine(UnityEngine.Application.streamingAssetsPath, exercise.TMFilePath)), Configuration(exercise));
            return response;
        }

        private static XElement BeginSession(XElement request)
        {
            string student = Value(request, "STUDENT_ID");
            if (Trainees.All(t => t.ID != student))
            {
                return Reply("SESSION_BEGIN_RESPONSE", UNKNOWN_TRAINEE, "Trainee [" + student + "] is not registered");
            }

            DateTime begin = DateTime.Now;
            var session = new Session
            {
                ID = "S-" + UniqueStamp(begin),
                StudentID = student,
                ExerciseID = Value(request, "EXERCISE_ID"),
                BeginTime = begin.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                Configuration = request.Element("EXERCISE_CONFIG"),
            };
            Sessions.Add(session);
            XElement response = Reply("SESSION_BEGIN_RESPONSE", "0", "Session begun");
            response.Add(new XElement("SESSION_ID", session.ID));
            return response;
        }

        private static XElement EndSession(XElement request)
        {
            string id = Value(request, "SESSION_ID");
            Session session = Sessions.FirstOrDefault(s => s.ID == id && !s.Ended);
            if (session == null)
            {
                return Reply("SESSION_END_RESPONSE", UNKNOWN_SESSION, "Session [" + id + "] is not open");
            }

            session.Status = Value(request, "STATUS");
            session.EndTime = Value(request, "END_TIME") ?? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            session.Results = request.Element("EXERCISE_RESULT");
            // The grade: ten, less one for each infraction reported.
            int infractions = session.Results == null ? 0 : session.Results.Descendants("INFRACTION_ERROR").Count();
            session.Calification = Math.Max(0, 10 - infractions).ToString(CultureInfo.InvariantCulture);
            XElement response = Reply("SESSION_END_RESPONSE", "0", "Session ended");
            response.Add(new XElement("EXERCISE_CALIFICATION", session.Calification));
            return response;
        }

        private static XElement Configuration(Exercise exercise)
        {
            return new XElement("EXERCISE_CONFIG", new XElement("EXERCISE_ID", exercise.ID),
                exercise.Parameters.Select(p => new XElement(p.Key, p.Value)));
        }

        private static XElement Reply(string name, string code, string message)
        {
            return new XElement(name, new XElement("RETURN_CODE", code), new XElement("RETURN_MESSAGE", message));
        }

        /// <summary>What makes an id unique across starts, as a server's are: the time it is given, to the millisecond.</summary>
        private static string UniqueStamp(DateTime time)
        {
            return time.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
        }

        private static string Value(XElement parent, string name)
        {
            XElement element = parent == null ? null : parent.Element(name);
            return element == null || element.IsEmpty ? null : element.Value;
        }
    }
}
