/*
 * Walks the installation guide that opens after a stick is made. Each record holds the step's help
 * text, the Next button's label and the window height. OpenGuide writes the ZIP, plugs in E: and
 * returns the steps that create the stick and answer Yes. Note returns a step that records and
 * then clicks. The assertions split each record on '|' to check the step count, where Finish
 * shows, stepping back, and the window height before, during and after the guide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VelvaVia;
using Xunit;

namespace StickBuilder.Tests
{
    public class GuideTests
    {
        /// <summary>
        /// Makes a stick from the chosen ZIP and answers Yes to the guide, as a user would.
        /// </summary>
        static Func<bool>[] OpenGuide(App app, string zipName)
        {
            // The ZIP gets the name the App put in the registry, so the copy finds it.
            App.Zip(Path.Combine("ReleaseZIPs", zipName), "firmware.bin");
            // An empty E: is enough, since the copy only needs a stick to be plugged in.
            Directory.CreateDirectory("E:");
            return new Func<bool>[]
            {
                () => app.Click("btnCreate"),
                () => App.Press("Are you sure you want copy files to E:", "Continue"),
                () => App.Press("Copy Complete", "Yes"),
            };
        }

        /// <summary>
        /// Notes the step shown, its Next button and the window's height, then clicks the button.
        /// </summary>
        static Func<bool> Note(App app, List<string> seen, string button)
        {
            return () =>
            {
                // The record is taken before the click, so it shows the step the previous click
                // led to.
                seen.Add(app.Get<TextBox>("txtHelp").Text + "|" + app.Get<Button>("btnHelpNext").Text + "|" + app.Window.ClientSize.Height);
                return app.Click(button);
            };
        }

        [Fact]
        public void AgilityGuideWalksFiveStepsToFinishAndNoEndsTheProgram()
        {
            using (App app = new App("USB-AGY-412.zip"))
            {
                List<string> seen = new List<string>();
                int startHeight = 0, closedHeight = 0;
                // The first step records the window height before the guide and is done once that
                // height is positive.
                app.Run(new Func<bool>[] { () => (startHeight = app.Window.ClientSize.Height) > 0 }
                    .Concat(OpenGuide(app, "USB-AGY-412.zip"))
                    .Concat(Enumerable.Repeat(Note(app, seen, "btnHelpNext"), 4))
                    .Concat(new[] { Note(app, seen, "btnHelpLast"), Note(app, seen, "btnHelpNext"), Note(app, seen, "btnHelpNext") })
                    .Concat(new Func<bool>[] { () => { closedHeight = app.Window.ClientSize.Height; return App.Press("Install Complete", "No"); } })
                    .ToArray());
                string[] buttons = seen.Select(s => s.Split('|')[1]).ToArray();
                Assert.Equal(new[] { "Next>", "Next>", "Next>", "Next>", "Finish", "Next>", "Finish" }, buttons);
                // The first five records are five different steps, the fifth showing Finish.
                Assert.Equal(5, seen.Take(5).Select(s => s.Split('|')[0]).Distinct().Count());
                // btnHelpLast on the fifth step went back to the fourth, and Next then returned to
                // the fifth. Heights are part of each record, so they match too.
                Assert.Equal(seen[3], seen[5]);
                Assert.Equal(seen[4], seen[6]);
                // While the guide is shown, the window is at least 550 high.
                Assert.True(int.Parse(seen[0].Split('|')[2]) >= 550);
                // After the last Next the window is back to its height from before the guide.
                Assert.Equal(startHeight, closedHeight);
                Assert.True(startHeight < 300);
            }
        }

        [Fact]
        public void StellarSynergyGuideNamesTheSR55()
        {
            using (App app = new App("USB-R-412.zip"))
            {
                List<string> seen = new List<string>();
                // Company is set before the guide opens, and the guide is then expected to run
                // nine steps.
                app.Run(new Func<bool>[] { () => { app.Main.Company = CompanyType.CompanyTypeStellar; return true; } }
                    .Concat(OpenGuide(app, "USB-R-412.zip"))
                    .Concat(Enumerable.Repeat(Note(app, seen, "btnHelpNext"), 9))
                    .Concat(new Func<bool>[] { () => App.Press("Install Complete", "Yes") })
                    .ToArray());
                Assert.Contains("SR55", seen[0]);
                // None of the nine records may contain the word that the default instructions use.
                Assert.DoesNotContain(seen, s => s.Contains("synergy"));
                Assert.Equal("Finish", seen[8].Split('|')[1]);
            }
        }
    }
}
