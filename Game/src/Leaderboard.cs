using UnityEngine;


using JalvoTra.Framework;
using JalvoTra.Framework.Awards;

/// <summary>
/// Every public method here only writes a debug log line. Nothing is sent to a game service.
/// </summary>
public class Leaderboard
{
    #region Private Fields
    private static ILog _logger = LogManager.GetLogger(typeof(Leaderboard));
    #endregion


    #region Public Methods
    public static bool IsAuthenticated()
    {
        // Always false, whatever the platform.
        _logger.Debug("Called IsAuthenticated but not running because not an iPhone");
        return false;
    }

    /// <summary>
    /// Authenticate the user on Game Center.
    /// </summary>
    public static void Authenticate()
    {
        _logger.Debug("Called Authenticate but not running because not an iPhone");
    }

    /// <summary>
    /// Report the score to the Game Center leaderboard
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="leaderboardId">Leaderboard identifier.</param>
    public static void ReportScore(long score, string leaderboardId)
    {
        _logger.Debug("Called ReportScore but not running because not an iPhone");
    }

    /// <summary>
    /// Report progress to the Game Center achievement service
    /// </summary>
    /// <param name="award">Award.</param>
    public static void ReportProgress(Award award)
    {
        _logger.Debug("Called ReportProgress but not running because not an iPhone");
    }

    /// <summary>
    /// Show the leaderboard
    /// </summary>
    public static void ShowLeaderboard()
    {
        _logger.Debug("Called ShowLeaderboard but not running because not an iPhone");
    }

    /// <summary>
    /// Show the achievements
    /// </summary>
    public static void ShowAchievements()
    {
        _logger.Debug("Called ShowAchievements but not running because not an iPhone");
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Handles the callback Game Center authentication
    /// </summary>
    /// <param name="success">True if authentication completed successfully, false otherwise.</param>
    private static void ProcessAuthentication(bool success)
    {
        // On success, loads achievements with ProcessLoadedAchievements as the callback. A failed
        // authentication takes no action.
        if (success)
        {
            Social.LoadAchievements(ProcessLoadedAchievements);
        }
        else
        {
            // Authentication failed
        }
    }

    private static void ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements)
    {
        // An empty array skips the body.
        if (achievements.Length > 0)
        {
        }
    }

    #endregion

}
