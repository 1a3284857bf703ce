/*
 * Brings the Firebase dependencies to a usable state when the component starts, then turns on
 * analytics collection and sets one user property. Start checks the dependency status. If it is
 * not available, Start asks Firebase to fix the dependencies and rechecks in the task
 * continuation. It initializes only when that recheck reports the dependencies as available, and
 * logs the failing status otherwise.
 */
using Firebase.Analytics;
using UnityEngine;

public class FireBaseManager : MonoBehaviour {

    /**********/
    /* シングルトン */
    private static FireBaseManager instance;
    public static FireBaseManager Instance
    {
        get
        {
            // Looks up the scene's FireBaseManager on first access; when none exists it logs an
            // error and returns null.
            if (instance == null)
            {
                instance = (FireBaseManager)FindObjectOfType(typeof(FireBaseManager));

                if (FireBaseManager.instance == null)
                {
                    EV_Debug.LogError(typeof(FireBaseManager) + "is nothing");
                }
            }
            return instance;
        }
    }
    /**********/

    /**********/
    /* Fielbase */
    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableInvalid;
    private string logText = "";

    void Start()
    { 
        dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            // Initialization waits for this continuation, so it runs only after the fix attempt
            // completes, not during Start itself.
            Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebase();
        }
    }

    private void InitializeFirebase()
    {
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        Debug.Log("Set user properties.");
        // Records a fixed sign-up method value as a user property after collection is enabled.
        FirebaseAnalytics.SetUserProperty(
          FirebaseAnalytics.UserPropertySignUpMethod,"Google");
    }
    /*********/

}
