using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Amazon.EC2;
using Amazon.EC2.Model;
using GUI;
using Xunit;

namespace AmazonEC2Monitoring.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginWindowOpensWithTheRoundedLoginPanel()
        {
            using (LoginForm login = new LoginForm())
            {
                login.Show();
                // Half a second of pumping lets the shown form lay out and paint before its
                // controls are checked.
                StandIn.Pump(0.5);
                RoundedBorderPanel panel = login.Controls.OfType<RoundedBorderPanel>().Single();
                Assert.True(panel.Visible);
                // A non-null Region means the panel is clipped to its rounded outline.
                Assert.NotNull(panel.Region);
                Assert.False(login.Controls.OfType<RoundedBorderTableLayoutPanel>().Single().Visible);
                // A gradient is filled under the border, not over it.
                panel.GradientModeEnabled = true;
                using (Bitmap shot = new Bitmap(panel.Width, panel.Height))
                {
                    panel.DrawToBitmap(shot, new Rectangle(Point.Empty, panel.Size));
                    // The left-edge pixel at mid height must be the black border, so the gradient
                    // is painted beneath it.
                    Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(0, panel.Height / 2).ToArgb());
                }
            }
        }

        [Fact]
        public void ConnectOpensTheChartWindowWithTheInstancesOfEveryRegion()
        {
            LoginForm login = StandIn.Login(StandIn.Keys());
            graph chart = Application.OpenForms.OfType<graph>().Single();
            ListView list = StandIn.Find<ListView>(chart, "instanceListView");
            // Four instances across three regions are expected. Sub-item 3 is the zone and
            // sub-item 1 the state, and sorting makes the order in which regions answer
            // irrelevant.
            Assert.Equal(new[] { "ap-southeast-2a/stopped", "eu-west-1a/running", "us-east-1a/running", "us-east-1a/running" },
                list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text + "/" + i.SubItems[1].Text).OrderBy(s => s));
            Assert.False(login.Visible);
            // Closing the chart window ends the program.
            chart.Close();
            // Closing the chart window disposes the hidden login form too.
            Assert.True(login.IsDisposed);
        }

        [Fact]
        public void WrongSecretKeyShowsTheServersMessageForEachRegionAndStaysOnTheLoginWindow()
        {
            LoginForm login = null;
            List<string> shown = StandIn.Messages(() => login = StandIn.Login(StandIn.Keys("wrong")));
            // One identical message is expected for each of the eight regions queried, including
            // its leading space.
            Assert.Equal(Enumerable.Repeat(" Error : AWS was not able to validate the provided access credentials", 8), shown);
            Assert.True(login.Visible);
            // No chart window is opened after a failed login.
            Assert.Empty(Application.OpenForms.OfType<graph>());
            login.Close();
        }

        // The proxy stand-in on 127.0.0.1:8899 lets through tester / proxysecret; nothing listens on port 1.
        [Theory]
        [InlineData(8899, "proxysecret", 4, null)]
        [InlineData(8899, "wrong", 0, "Sorry, Please fill or check the values of proxy credentials using proxy settings link")]
        [InlineData(1, "proxysecret", 0, "  Error: ConnectFailure (Connection refused)")]
        public void ConnectThroughAProxy(int port, string password, int instances, string message)
        {
            AmazonEC2Config config = new AmazonEC2Config();
            config.ProxyHost = "127.0.0.1";
            config.ProxyPort = port;
            config.ProxyUsername = "tester";
            config.ProxyPassword = password;
            CommonModel model = new CommonModel();
            model.setAmazonEC2Config(config);
            model.setCredentials(StandIn.Keys());
            model.setDescribeInstancesRequest(new DescribeInstancesRequest());
            List<string> errors = new List<string>();
            List<RunningInstance> found = null;
            // configure is routed to setAmazonEC2, as the form would do, before createConnection
            // runs.
            model.configure += model.setAmazonEC2;
            model.printException += errors.Add;
            model.response += res => found = res;
            model.createConnection();
            // found must be non-null even when nothing connects, so response is raised with an
            // empty list on failure.
            Assert.Equal(instances, found.Count);
            // A wrong proxy password or a closed port gives the same message once per region, and
            // success gives no message at all.
            Assert.Equal(message == null ? new string[0] : Enumerable.Repeat(message, 8), errors);
        }
    }
}
