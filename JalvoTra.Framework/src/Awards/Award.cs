using System;

namespace JalvoTra.Framework.Awards
{
    /// <summary>
    /// Represents an award that can be recorded with the user's progress
    /// </summary>
    public class Award
    {
        /// <summary>
        /// Gets the name of the award
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets the description of the award
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the progress that the user has made
        /// </summary>
        public int Progress { get; private set; }

        /// <summary>
        /// Gets or sets whether the progress has been reported to the backend service
        /// </summary>
        public bool ProgressReported { get; set; }

        /// <summary>
        /// Initializes a new instance of the Award class
        /// </summary>
        public Award() { }

        /// <summary>
        /// Creates a new award object
        /// </summary>
        /// <param name="name">The award's name</param>
        /// <param name="description">The award's description</param>
        /// <returns>A new award object</returns>
        public static Award NewAward(string name, string description = "")
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            var award = new Award();
            award.Name = name;
            award.Description = description;

            return award;
        }

        /// <summary>
        /// Updates the progress on the award
        /// </summary>
        /// <param name="percent">The percentage of the award that has been completed</param>
        public void UpdateProgress(int percent)
        {
            // make sure the percent is within bounds
            if(percent < 0)
            {
                Progress = 0;
            }
            else if(percent > 100)
            {
                Progress = 100;
            }
            else
            {
                Progress = percent;
            }

            ProgressReported = false;
        }
    }
}
