/*
 * Supplies the data and commands for an info dialog. It holds a fixed list of seven third-party
 * components, each with a name and a link, and exposes the product version. The OK command closes
 * the dialog through the IClosable passed as its parameter. The log command opens a "Logging"
 * folder under the user's application data folder.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
	
	internal class InfoDialogViewModel : BindableBase
	{
		
		public InfoDialogViewModel()
		{
			ThirdPartyComponents = new ThirdPartyComponentViewModel[7]
			{
				new ThirdPartyComponentViewModel("DevExpress", "https://www.devexpress.com/"),
				new ThirdPartyComponentViewModel("LogicNP", "http://www.logicnp.com/"),
				new ThirdPartyComponentViewModel("MediaToolkit", "https://github.com/AydinAdn/MediaToolkit"),
				new ThirdPartyComponentViewModel("Newtonsoft Json", "https://www.newtonsoft.com/json"),
				new ThirdPartyComponentViewModel("QRCoder", "https://github.com/codebude/QRCoder/"),
				new ThirdPartyComponentViewModel("Serilog", "https://serilog.net/"),
				new ThirdPartyComponentViewModel("WPFLocalizeExtension", "http://wpflocalizeextension.codeplex.com/")
			};
			// The view must pass the dialog itself as the command parameter; a null parameter
			// would throw.
			OkCommand = new DelegateCommand<IClosable>(delegate(IClosable x)
			{
				x.Close();
			});
			ShowLogFilesCommand = new DelegateCommand(delegate
			{
				Process.Start(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Logging"));
			});
		}

		
		public DelegateCommand<IClosable> OkCommand { get; }

		
		public DelegateCommand ShowLogFilesCommand { get; }

		
		public IEnumerable<ThirdPartyComponentViewModel> ThirdPartyComponents { get; }

		
		public string Version => AssemblyVersion.Product;
	}
}
