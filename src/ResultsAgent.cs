/// <summary>
/// Keeps the last shot score as JSON in the "results" config string until the server answers.
/// SaveAndUpdateServer serializes a Score, stores it and posts it to playercourt/shot. A "results"
/// reply resets the string to "Empty". ResubmitData posts any stored JSON again.
/// </summary>
public static class ResultsAgent
{
    private static ELMERIA.Config.StringOption data;

    static ResultsAgent() {
        data = ELMERIA.Config.GetString("results");

        WebAgent.HandleWebResults("results", ResultsHandler);
    }

    public static void Initialize() {}

    public static void ResubmitData() {
        if ((string)data != "Empty") {
            UpdateServer((string)data);
        }
    }

    public static void SaveData(string json) {
        data.Set(json);
    }

    private static void ResultsHandler(object json, ref bool interrupt) {
        data.Set("Empty");
    }

    public static void UpdateServer(string json) {
        new WebRequest("playercourt/shot", json).Submit(false);
    }

    public static void SaveAndUpdateServer(Score score) {
        string json;
        Reflect.ToJson(out json, score);
        SaveData(json);
        UpdateServer(json);
    }
}
