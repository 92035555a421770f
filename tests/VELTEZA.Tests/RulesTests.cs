using Xamarin.Forms;
using Xunit;

namespace VELTEZA.Tests
{
    /// <summary>The rules that the dashboard's outstanding-bill block and banners rest on.</summary>
    public class RulesTests
    {
        static CommonViewModelForOutStanding Outstanding(string dueDate)
        {
            var db = Headless.Init();
            lock (db)
            {
                db.DeleteAll<ClsOutstanding>();
                db.Insert(new ClsOutstanding { CAnumber = "060000000038", BillMonth = "Dec-2026", PaybleAmount = "2296.00", DueDate = dueDate });
                var vm = new CommonViewModelForOutStanding();
                vm.SetBinding();
                return vm;
            }
        }

        [Theory]
        [InlineData("12/20/2026", "20-12-2026")]   // month/day/year from the server, shown day first
        [InlineData("8/5/2026", "05-08-2026")]     // one-digit parts are padded
        [InlineData("20/12/2026", "12-20-2026")]   // no such month: the parts are swapped as text
        [InlineData("Dec 2026", "Dec 2026")]       // not a date at all: shown as stored
        public void DueDateIsShownDayFirst(string stored, string shown)
        {
            var vm = Outstanding(stored);
            Assert.Equal(shown, vm.SetDueDate);
            Assert.Equal("Dec-2026", vm.SetBillMonth);
            Assert.Equal("2296.00", vm.SetAmount);
        }

        [Fact]
        public void ReusedBannerItemShowsKnowMoreAgainForABannerWithALink()
        {
            Headless.Init();
            var item = new GalaryViewItem { BindingContext = new BannerView { ImageSource = "banner_three.png" } };
            Assert.False(item.FindByName<StackLayout>("lytInfo").IsVisible);
            item.BindingContext = new BannerView { ImageSource = "1.png", ImageClick = "https://consumer-portal.example/offer" };
            Assert.True(item.FindByName<StackLayout>("lytInfo").IsVisible);
        }
    }
}
