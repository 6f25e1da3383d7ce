using HutongGames.PlayMaker;
using TellaDor.PlayMaker.Actions;

namespace Host
{
    /// <summary>
    /// The teaching plan of the main menu (the simulator FSM's states for it): its button shows the courses of the
    /// trainee's plan (the login's screen data); a course's button leaves the course in the global "gCourseInfo" and
    /// shows its exercises; an exercise's button leaves its id in the context, and the LMS is asked for it as for a
    /// scheduled exercise; each back button goes up one level. A Training Manager exercise (the LMS's type 1) is confirmed
    /// on its own screen, with the course and the exercise's goals; its accept begins it, its back goes to the main menu.
    /// </summary>
    public static class TeachingPlanFsm
    {
        public const string Courses = "TeachingPlanCourses";
        public const string CourseExercises = "TeachingPlanExercises";
        public const string Confirmation = "TeachingPlanConfirmation";

        public static void Add(Fsm fsm, FsmObject loginResponse)
        {
            var course = FsmVariables.GlobalVariables.Add(new FsmObject("gCourseInfo"));
            fsm.AddTransition(SimulatorFsm.MainMenu, "TEACHING_PLAN", Courses);
            fsm.AddState(Courses, new ChangeScreenAction { screenName = "TeachingPlanScreen", screenData = loginResponse });
            fsm.AddTransition(Courses, "COURSE", CourseExercises);
            fsm.AddTransition(Courses, SimulatorFsm.Back, SimulatorFsm.MainMenu);
            fsm.AddState(CourseExercises, new ChangeScreenAction { screenName = "TeachingPlanExercisesScreen", screenData = course });
            fsm.AddTransition(CourseExercises, "EXERCISE", "ExerciseInfo");
            fsm.AddTransition(CourseExercises, SimulatorFsm.Back, Courses);
            fsm.AddState(Confirmation, new ChangeScreenAction { screenName = "TeachingPlanConfirmationScreen", screenData = course });
            fsm.AddTransition(Confirmation, SimulatorFsm.Accept, "BeginExercise");
            fsm.AddTransition(Confirmation, SimulatorFsm.Back, SimulatorFsm.MainMenu);
        }
    }
}
