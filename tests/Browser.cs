using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Support.UI;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>
	/// Headless Chromium, with a Firefox user agent, over the tests' web folder served by the example's
	/// Serve host on 127.0.0.1 and a free port. Tests click and type as a user would, then read the page.
	/// </summary>
	public sealed class Browser : IDisposable
	{
		readonly string root;
		public readonly ChromeDriver Driver;

		public Browser()
		{
			string bin = AppDomain.CurrentDomain.BaseDirectory;
			root = Path.Combine(Path.GetTempPath(), "gridbrowser-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "bin"));
			foreach (string f in Directory.GetFiles(Path.Combine(bin, "web")))
				File.Copy(f, Path.Combine(root, Path.GetFileName(f)));
			foreach (string f in Directory.GetFiles(bin, "*.dll"))
				File.Copy(f, Path.Combine(root, "bin", Path.GetFileName(f)));
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			new Thread(() => Serve.Main(new[] { root, "127.0.0.1", Port.ToString() })) { IsBackground = true }.Start();

			ChromeOptions options = new ChromeOptions { BinaryLocation = "/usr/bin/chromium" };
			options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run",
				"--disable-background-networking", "--disable-component-update", "--disable-sync", "--disable-dev-shm-usage",
				"--user-agent=" + WebHost.UserAgent, "--user-data-dir=" + Path.Combine(root, "profile"));
			// The trial notice raises an alert on one load in five; it is accepted.
			options.UnhandledPromptBehavior = UnhandledPromptBehavior.Accept;
			ChromeDriverService service = ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver");
			service.HideCommandPromptWindow = true;
			Driver = new ChromeDriver(service, options, TimeSpan.FromSeconds(60));
		}

		public int Port { get; }

		/// <summary>Opens a page of the web folder.</summary>
		public void Open(string page)
		{
			Driver.Navigate().GoToUrl("http://127.0.0.1:" + Port + "/" + page);
			WaitForGrid();
		}

		/// <summary>Waits until the page (after a load or a submit) has run the grid's startup script.</summary>
		public void WaitForGrid()
		{
			Wait(d => Script("return document.readyState == 'complete' && typeof igtbl_initGrid == 'function' && window.oGrid1 != null;"));
		}

		/// <summary>Waits for a condition on the page, for up to ten seconds.</summary>
		public void Wait(Func<IWebDriver, object> condition)
		{
			new WebDriverWait(Driver, TimeSpan.FromSeconds(10)).Until(d =>
			{
				try
				{
					object o = condition(d);
					return o is bool b ? b : o != null;
				}
				catch (UnhandledAlertException)
				{
					// The trial notice's alert opened while the condition was asked: it is accepted, and the condition asked again.
					try { d.SwitchTo().Alert().Accept(); } catch (NoAlertPresentException) { }
					return false;
				}
			});
		}

		/// <summary>Marks the page, so that a test can wait for the next one.</summary>
		public void MarkPage() { Script("window.igtblTestOldPage = true;"); }

		/// <summary>Runs a user action that submits the page, and waits for the new page.</summary>
		public void Submit(Action action)
		{
			MarkPage();
			action();
			WaitForNewPage();
		}

		/// <summary>Waits until a submit brought a new page.</summary>
		public void WaitForNewPage()
		{
			Wait(d => Script("return window.igtblTestOldPage == null;"));
			WaitForGrid();
		}

		/// <summary>Drags an element with the mouse and drops it on another, x pixels right of its centre.</summary>
		public void Drag(IWebElement from, IWebElement to, int x = 0)
		{
			new Actions(Driver).ClickAndHold(from).MoveByOffset(10, 5).MoveToElement(to, x, 0).Release().Perform();
		}

		/// <summary>Runs a user action with Chromium's own agent, which gets the XML answers to callbacks that a Firefox agent gets as HTML.</summary>
		public void AsChromium(Action action)
		{
			Driver.ExecuteCdpCommand("Network.setUserAgentOverride", new Dictionary<string, object> {
				{ "userAgent", "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/156.0.0.0 Safari/537.36" } });
			try
			{
				action();
			}
			finally
			{
				Driver.ExecuteCdpCommand("Network.setUserAgentOverride", new Dictionary<string, object> { { "userAgent", WebHost.UserAgent } });
			}
		}

		public object Script(string script, params object[] args) { return Driver.ExecuteScript(script, args); }

		public IWebElement Find(string css) { return Driver.FindElement(By.CssSelector(css)); }

		public string Text { get { return Find("body").Text; } }

		public void Dispose()
		{
			Driver.Quit();
		}
	}

	[CollectionDefinition("Browser")]
	public class BrowserCollection : ICollectionFixture<Browser>
	{
	}
}
