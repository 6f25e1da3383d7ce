// Stand-in for the Socrates COM DLL's ScenarioType: the scenario codes of a scheduled exercise as the Socrates
// training server sends them (SocratesParametersTranslator maps them to the simulator's scenery names).
public enum ScenarioType
{
    MOUNTAINPASS,
    TESTLAND,
    MINELAND
}
