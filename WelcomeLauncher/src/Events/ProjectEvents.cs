using System;
using System.Collections.Generic;
using RapidRedact;

namespace WelcomeLauncher.Events
{
    public delegate void ProjectItemActivatedHandler(object sender, ProjectItemActivatedEventArgs e);

    public delegate void ProjectStartRedactingHandler(object sender, ProjectStartRedactingEventArgs e);

    /// <summary>
    /// The items a project view asks to open: project items, or in-progress items of a
    /// high-volume project.
    /// </summary>
    public class ProjectItemActivatedEventArgs : EventArgs
    {
        public List<ProjectItem> Items { get; } = new List<ProjectItem>();

        public List<InProgressProjectItem> InProgressItems { get; } = new List<InProgressProjectItem>();
    }

    public class ProjectStartRedactingEventArgs : EventArgs
    {
        public ProjectStartRedactingEventArgs(Project project)
        {
            Project = project;
        }

        public Project Project { get; }
    }
}
