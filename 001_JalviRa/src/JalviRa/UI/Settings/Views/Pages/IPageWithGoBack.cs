namespace JalviRa.UI.Settings.Views.Pages
{
    /// <summary>
    /// Settings pages that can navigate back one level or to the home view.
    /// </summary>
    public interface IPageWithGoBack
    {
        /// <summary>
        /// 返回上级页面
        /// </summary>
        void GoBack();

        /// <summary>
        /// 返回到主页面
        /// </summary>
        void GoToHomeView();
    }
}
