using System.ComponentModel;

namespace Scanalyzer
{
	//a generic class to do something in the background while showing a loading bar

	public class BackgroundLoading
	{
		public BackgroundWorker Bw;
		public delegate void RunFunction();
		public RunFunction thisFunction;

		LoadingForm newLoading;
		System.Exception Error = null;

		public BackgroundLoading(RunFunction newFunction)
		{
			thisFunction = newFunction;

			Bw = new BackgroundWorker();
			Bw.DoWork += new DoWorkEventHandler(Bw_DoWork);
			Bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Bw_RunWorkerCompleted);

			MasterMDI.BringFront();
		}

		public void Start()
		{
			newLoading = LoadingForm.GetLoadingForm;
			newLoading.SetTotalItemCount(0);
			newLoading.SetInformationText("Loading...");

			// The worker starts before ShowDialog so the dialog can block here while the task
			// runs; completion then hides the form and ShowDialog returns.
			Bw.RunWorkerAsync();


			newLoading.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			newLoading.ShowDialog(MasterMDI.GetMasterMDI);

			MasterMDI.BringFront();

			// What the function threw is handed on to the caller, so it does not carry on as if
			// loading had succeeded.
			if (Error != null)
				throw new System.Reflection.TargetInvocationException(Error);
		}

		void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			Error = e.Error;
			newLoading.Hide();
			MasterMDI.BringFront();
		}

		void Bw_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on a pool thread, so the function must not touch controls directly.
			if (thisFunction != null)
				thisFunction.Invoke();
			MasterMDI.BringFront();
		}


	}
}
