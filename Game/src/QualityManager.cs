/*
 * At startup, switches three device models to the quality level named Fast and leaves every other
 * device on its current level.
 */
using UnityEngine;
using UnityEngine.Analytics;
using JalvoTra.Framework;

public class QualityManager : MonoBehaviour
{
	private static ILog _logger;

	private void Awake()
	{
		_logger = LogManager.GetLogger( typeof( QualityManager ) );
		_logger.Info( "Setting QualityLevel" );
		var qualityLevels = QualitySettings.names;
		var currentQuality = qualityLevels[ QualitySettings.GetQualityLevel() ];
		if ( SystemInfo.deviceModel == "iPhone3,1" || 
			 SystemInfo.deviceModel == "iPhone3,2" ||
			 SystemInfo.deviceModel == "iPhone3,3" )
		{
			// Scans by name because the index of Fast depends on project settings; if none
			// matches, nothing changes, and if several match, the last wins.
			for ( var qualityLevel = 0; qualityLevel < qualityLevels.Length; qualityLevel++ )
			{
				var level = qualityLevels[qualityLevel];
				if ( level == "Fast" )
				{
					_logger.Info("Change Quality From {0} to {1}", currentQuality, "Fast" );
					QualitySettings.SetQualityLevel( qualityLevel, true );
				}
			}
		}
		else
		{
			_logger.Info( "Left QualityLevel on {0}", currentQuality );
		}
	}
}
