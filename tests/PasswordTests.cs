using System;
using System.Linq;
using Talretec.Controls.Views;
using Talretec.Controls.Widgets;
using Xunit;
using static EvraRix.Tests.Program;

namespace EvraRix.Tests
{
    public class PasswordTests
    {
        static Func<object, int> Type(params string[] idsAndTexts)
        {
            return Ok(dialog =>
            {
                for (int i = 0; i < idsAndTexts.Length; i += 2)
                    dialog.Get<Password>(idsAndTexts[i]).Text = idsAndTexts[i + 1];
            });
        }

        static string ProtectionPassword => EvraRixApp.Instance.PrivacyManagerProxy.GetPIPW();
        static string DocumentPassword => EvraRixApp.Instance.PrivacyManagerProxy.GetFilePW();

        [Fact]
        public void ManagePasswordsStoresNewPasswords()
        {
            Start();
            bool currentEnabled = true;
            Play(Ok(dialog =>
            {
                currentEnabled = dialog.Find("IDC_PIPresentPWEdit", true).IsEnabled || dialog.Find("IDC_PresentPWEdit", true).IsEnabled;
                dialog.Get<Password>("IDC_PINewPWEdit").Text = "guard1";
                dialog.Get<Password>("IDC_PICofirmPWEdit").Text = "guard1";
                dialog.Get<Password>("IDC_NewPWEdit").Text = "paper1";
                dialog.Get<Password>("IDC_CofirmPWEdit").Text = "paper1";
            }));
            Command("IDC_ManagePassword");
            Assert.False(currentEnabled);

            Start(keepStored: true);
            Assert.Equal("guard1", ProtectionPassword);
            Assert.Equal("paper1", DocumentPassword);
            Play(Type("IDC_PIPresentPWEdit", "guard1", "IDC_PINewPWEdit", "guard2", "IDC_PICofirmPWEdit", "guard2"));
            Command("IDC_ManagePassword");
            Assert.Equal("guard2", ProtectionPassword);
            Assert.Equal("paper1", DocumentPassword);
        }

        [Theory]
        [InlineData("wrong", "guard2", "guard2", "IDS_ErrPIPWMismatch")]
        [InlineData("guard1", "guard2", "guard3", "IDS_ErrPINewPWMismatch")]
        [InlineData("guard1", "abc", "abc", "IDS_ErrPINewPWLengthShort")]
        [InlineData("guard1", "guard1", "guard1", "IDS_ErrPIEnterNewPW")]
        public void ManagePasswordsRefusesAWrongChangeAndStoresNothing(string current, string next, string confirm, string key)
        {
            Start();
            EvraRixApp.Instance.PrivacyManagerProxy.WriteRegistryPIPW("guard1");
            EvraRixApp.Instance.PrivacyManagerProxy.WriteRegistryFilePW("paper1");
            // The document group is complete, so OK is enabled whatever the protection group holds.
            Play(Type("IDC_PIPresentPWEdit", current, "IDC_PINewPWEdit", next, "IDC_PICofirmPWEdit", confirm,
                "IDC_PresentPWEdit", "paper1", "IDC_NewPWEdit", "paper2", "IDC_CofirmPWEdit", "paper2"));

            Command("IDC_ManagePassword");

            Assert.Equal(Message(key), Seen[1]);
            Assert.Equal(2, Seen.Count);
            Start(keepStored: true);
            Assert.Equal("guard1", ProtectionPassword);
            Assert.Equal("paper1", DocumentPassword);
        }

        [Fact]
        public void ProtectionAsksForAPasswordFirstAndStoresIt()
        {
            Start();
            bool[] closedAfterRefusal = new bool[2];
            Play(dialog =>
            {
                var prompt = (Dialog)dialog;
                prompt.Find("IDC_Ok", true).Click();
                prompt.Get<Password>("IDC_ProtectPWEdit").Text = "guard1";
                prompt.Get<Password>("IDC_ConfirmPWEdit").Text = "guard2";
                prompt.Find("IDC_Ok", true).Click();
                closedAfterRefusal[0] = prompt.DialogResult != null;
                prompt.Get<Password>("IDC_ConfirmPWEdit").Text = "guard1";
                prompt.Find("IDC_Ok", true).Click();
                return 0;
            });

            Command("IDC_PrivacyProtection");

            Assert.Equal(new object[] { Message("IDS_SettingPIPWErr1"), Message("IDS_SettingPIPWErr2") }, Seen.Skip(1).Take(2));
            Assert.False(closedAfterRefusal[0]);
            Assert.IsType<EvraRix.Dlg.RunPIDlg>(Seen[3]);
            Assert.Equal("guard1", ProtectionPassword);
            Assert.Equal("", DocumentPassword);
        }

        [Fact]
        public void DocumentPasswordAsksForAPasswordFirstAndStoresIt()
        {
            Start();
            string caption = null;
            Play(dialog =>
            {
                var prompt = (Dialog)dialog;
                caption = prompt.Caption;
                prompt.Get<Password>("IDC_ProtectPWEdit").Text = "paper1";
                prompt.Get<Password>("IDC_ConfirmPWEdit").Text = "paper2";
                prompt.Find("IDC_Ok", true).Click();
                prompt.Get<Password>("IDC_ConfirmPWEdit").Text = "paper1";
                prompt.Find("IDC_Ok", true).Click();
                return 0;
            });

            Command("IDC_SetDocPassword");

            Assert.Equal(Message("IDS_SetDocPassword"), caption);
            Assert.Equal(Message("IDS_SettingDocPIErr2"), Seen[1]);
            Assert.Equal(string.Format(Message("IDS_PrePWQuestion"), 0), Seen[2]);
            Assert.Equal("paper1", DocumentPassword);
            Assert.Equal("", ProtectionPassword);
        }

        [Fact]
        public void CancellingThePasswordPromptEndsTheJob()
        {
            Start();
            Play();

            Command("IDC_PrivacyProtection");
            Command("IDC_SetDocPassword");

            Assert.Equal(2, Seen.Count);
            Assert.All(Seen, dialog => Assert.IsType<EvraRix.Dlg.SettingPIPWDlg>(dialog));
            Assert.Equal("", ProtectionPassword + DocumentPassword);
        }
    }
}
