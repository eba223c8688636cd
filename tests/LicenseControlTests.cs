using System.IO;
using Kernel.License;
using LicenseControl;
using Xunit;

namespace Tests
{
	public class LicenseControlTests
	{
		// No licence file is made here: the check must refuse the runtime on a machine without one.
		[Fact]
		public void RuntimeIsRefusedWithoutLicence()
		{
			Assert.False(File.Exists(LicenseManager.licenseLicPath));
			Assert.False(LicenseManager.CheckLicenseLicExists());
			Assert.False(LicenseManager.CanRunValroVoRuntime());
			Assert.NotEqual(LicenseApi.Status.Activated, LicenseApi.LicenseStatus);

			string notALicence = Path.GetTempFileName();
			File.WriteAllText(notALicence, "not a licence");
			Assert.Null(LicenseControl.LicenseControl.ReadAndDecryptLicenseInfo(notALicence));
			File.Delete(notALicence);
		}
	}
}
