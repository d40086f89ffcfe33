using System;
using System.Collections.Generic;

namespace JalvoTra.Framework.Awards
{
	public interface IAwardService
	{
		/// <summary>
		/// Raised when an <see cref="Award"/> completes. 
		/// </summary>
		event Action<Award> Complete;

		/// <summary>
		/// Raised when the progress of an <see cref="Award"/> has been updated
		/// </summary>
		event Action<Award> ProgressUpdated;

		/// <summary>
		/// Add an <see cref="Award"/> to the system
		/// </summary>
		/// <param name="award">Instance of the <see cref="Award"/> to add</param>
		void Add(Award award);

		/// <summary>
		/// Update the progress of the <see cref="Award"/> by passing the name and percentage complete.
		/// Once <paramref name="percent"/> reaches 100 the <see cref="Award"/> is deemed as completed <see cref="Award.Complete"/>
		/// </summary>
		/// <param name="name">Name of the <see cref="Award"/></param>
		/// <param name="percent">Percentage complete</param>
		void UpdateProgress(string name, int percent);

		/// <summary>
		/// Get an <see cref="Award"/> by name
		/// </summary>
		Award GetAward(string name);

		/// <summary>
		/// Get an collection of all <see cref="Award"/>'s which have not been reported back to the server.
		/// </summary>
		ICollection<Award> GetAwardsNotReported();

		/// <summary>
		/// Save awards made
		/// </summary>
		void Save();
	}
}
