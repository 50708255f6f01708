/*
 * Settings page that splits mini apps into an added list (whose order is saved to the mini-app
 * config) and a "more" list of the other known ids, each shown with a localized name, an icon
 * resource and a sort priority. UpdateData loads the config, or the default ids when there is
 * none, and fills both lists under a semaphore. Any change to the added list, whether from the add
 * or remove buttons, writes the full ordered id list back through IMiniAppConfigProvider. The
 * restore button asks the hosting AbroadSettingWindow to confirm and then resets both lists to the
 * default and "more" ids.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Apis.Services.Apps.MiniApps;
using JalviRa.Apis.Services.Apps.MiniApps.Configs;
using JalviRa.Framework.Mvvm;
using JalviRa.Localizations;
using JalviRa.UI.Settings.ViewModels;
using JalviRa.UI.SideBars.Views.Dialogs;

namespace JalviRa.UI.Settings.Abroad.Pages;

public partial class MiniAppPage : UserControl
{
	/// <summary>
	/// Its order is the order written to config; the change handler is attached only inside
	/// UpdateData and the restore handler.
	/// </summary>
	public ObservableCollection<AddedConfigMiniAppInfo> AddedTools { get; } = new ();
	public ObservableCollection<MoreConfigMiniAppInfo> MoreTools { get; } = new ();
	
	private AbroadSettingWindow? _abroadSettingWindow;
	/// <summary>
	/// One permit, so overlapping calls to UpdateData, one from the constructor and one from
	/// OnLoaded, run one after the other instead of clearing and filling the lists at the same
	/// time.
	/// </summary>
	private readonly SemaphoreSlim _updateSemaphore = new SemaphoreSlim(1, 1);

	public MiniAppPage()
	{
		InitializeComponent();
		AddedToolsListBox.ItemsSource = AddedTools;
		MoreToolsListBox.ItemsSource = MoreTools;
		UpdateData();
	}

	protected override void OnLoaded(RoutedEventArgs e)
	{
		base.OnLoaded(e);
		// Stays null when the page's top level is some other window, and then the restore button
		// does nothing.
		_abroadSettingWindow = TopLevel.GetTopLevel(this) as AbroadSettingWindow;
		UpdateData().ListenErrors();
	}

	/// <summary>
	/// 按小应用配置刷新已添加与更多工具：更多工具是默认与更多工具中未添加的那些。
	/// </summary>
	private async Task UpdateData()
	{
		await _updateSemaphore.WaitAsync();
		try
		{
			var config = await Container.Current.EnsureGet<IMiniAppConfigProvider>().GetMiniAppsConfigAsync();
			// A null config means nothing has been saved yet, so the default ids fill the added
			// list.
			var addedItems = config is { } infos
				? infos.Select(ToAddedConfigMiniAppInfo).ToList()
				: MiniAppsConstValues.DefaultMiniAppIds.Select(CreateAddedConfigMiniAppInfo).ToList();
			// Except also drops repeated ids. For example, a config of [timer, screenshot] leaves
			// every other default and "more" id here, sorted by priority with annotation (0)
			// first.
			var moreItems = MiniAppsConstValues.DefaultMiniAppIds.Concat(MiniAppsConstValues.MoreMiniAppIds)
				.Except(addedItems.Select(x => x.Id))
				.Select(CreateMoreConfigMiniAppInfo);

			// Detached while the list is refilled, so loading the saved config does not write it
			// straight back.
			AddedTools.CollectionChanged -= AddedToolsOnCollectionChanged;
			AddedTools.Clear();
			AddedTools.AddRange(addedItems);
			AddedTools.CollectionChanged += AddedToolsOnCollectionChanged;

			MoreTools.Clear();
			// OrderBy is stable, so ids that all fall to priority 99 keep their source order at
			// the end.
			MoreTools.AddRange(moreItems.OrderBy(m => m.Priority));
		}
		finally
		{
			_updateSemaphore.Release();
		}
	}

	private AddedConfigMiniAppInfo CreateAddedConfigMiniAppInfo(string id)
	{
		return new AddedConfigMiniAppInfo
		{
			Id = id,
			Name = GetDisplayName(id),
			Image = GetImage(id),
		};
	}

	private MoreConfigMiniAppInfo CreateMoreConfigMiniAppInfo(string id)
	{
		return new MoreConfigMiniAppInfo
		{
			Id = id,
			Name = GetDisplayName(id),
			Image = GetImage(id),
			Priority = GetPriority(id),
		};
	}

	private AddedConfigMiniAppInfo ToAddedConfigMiniAppInfo(UdiMiniAppInfo info)
	{
		return CreateAddedConfigMiniAppInfo(info.AppId);
	}

	private void AddedToolsOnCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
	{
		var configService = Container.Current.EnsureGet<IMiniAppConfigProvider>();
		var miniAppIds = new List<string>();
		miniAppIds.AddRange(AddedTools.Select(x => x.Id));
		// Saves the whole current list on every add, remove or move, not just the item that
		// changed; AsImmutableArray wraps the new array without copying it.
		configService.UpdateMiniAppsConfig(ImmutableCollectionsMarshal.AsImmutableArray(miniAppIds.ToArray()));
	}

	private string GetDisplayName(string id)
	{
		return id switch
		{
			"com.sytazo.velsatec.desktop_annotation" => Lang.Current.MiniApp.Annotation,
			"com.sytazo.velsatec.desktop_timer" => Lang.Current.MiniApp.Timer,
			"com.sytazo.velsatec.desktop_screenshot" => Lang.Current.MiniApp.ScreenShot,
			"com.sytazo.velsatec.desktop_magnifier" => Lang.Current.MiniApp.Magnifier,
			"com.sytazo.velsatec.record" => Lang.Current.MiniApp.Record,
			"com.sytazo.velsatec.frost_screen" => Lang.Current.MiniApp.FrostScreen,
			"com.sytazo.velsatec.upload" => Lang.Current.MiniApp.Upload,
			"com.sytazo.velsatec.desktop_luckyrandom" => Lang.Current.MiniApp.LuckyRandom,
			"com.sytazo.velsatec.desktop_rollcall" => Lang.Current.MiniApp.RollCall,
			"com.sytazo.velsatec.read_aloud" => Lang.Current.MiniApp.NoiseMeter,
			"com.sytazo.velsatec.keyboard" => Lang.Current.MiniApp.Keyboard,
			"com.sytazo.velsatec.program_maximize" => Lang.Current.MiniApp.ProgramMaximize,
			"com.sytazo.velsatec.program_minimize" => Lang.Current.MiniApp.ProgramMinimize,
			"com.sytazo.velsatec.program_exit" => Lang.Current.MiniApp.ProgramExit,
			"com.sytazo.velsatec.folder" => Lang.Current.MiniApp.Folder,
			"com.sytazo.velsatec.task_manager" => Lang.Current.MiniApp.TaskManager,
			"com.sytazo.velsatec.run_cmd" => Lang.Current.MiniApp.RunCmd,
			_ => Lang.Current.MiniApp.Unknown,
		};
	}

	/// <summary>
	/// Sets the order of the "more" list only; any id not listed gets 99 and sorts last.
	/// </summary>
	private int GetPriority(string id)
	{
		return id switch
		{
			"com.sytazo.velsatec.desktop_annotation" => 0,
			"com.sytazo.velsatec.desktop_timer" => 1,
			"com.sytazo.velsatec.desktop_screenshot" => 2,
			"com.sytazo.velsatec.desktop_magnifier" => 3,
			"com.sytazo.velsatec.record" => 4,
			"com.sytazo.velsatec.frost_screen" => 5,
			"com.sytazo.velsatec.upload" => 6,
			"com.sytazo.velsatec.desktop_luckyrandom" => 7,
			"com.sytazo.velsatec.desktop_rollcall" => 8,
			"com.sytazo.velsatec.read_aloud" => 9,
			"com.sytazo.velsatec.keyboard" => 10,
			"com.sytazo.velsatec.program_maximize" => 11,
			"com.sytazo.velsatec.program_minimize" => 12,
			"com.sytazo.velsatec.program_exit" => 13,
			"com.sytazo.velsatec.folder" => 14,
			"com.sytazo.velsatec.task_manager" => 15,
			"com.sytazo.velsatec.run_cmd" => 16,
			_ => 99,
		};
	}

	private IImage? GetImage(string id)
	{
		var name = id switch
		{
			"com.sytazo.velsatec.desktop_annotation" => "Image.MiniApp.Setting.Annotation",
			"com.sytazo.velsatec.desktop_timer" => "Image.MiniApp.Setting.Timer",
			"com.sytazo.velsatec.desktop_screenshot" => "Image.MiniApp.Setting.Screenshot",
			"com.sytazo.velsatec.desktop_magnifier" => "Image.MiniApp.Setting.Magnifier",
			"com.sytazo.velsatec.record" => "Image.MiniApp.Setting.Record",
			"com.sytazo.velsatec.frost_screen" => "Image.MiniApp.Setting.FrostScreen",
			"com.sytazo.velsatec.upload" => "Image.MiniApp.Setting.Upload",
			"com.sytazo.velsatec.desktop_luckyrandom" => "Image.MiniApp.Setting.LuckyRandom",
			"com.sytazo.velsatec.desktop_rollcall" => "Image.MiniApp.Setting.RollCall",
			"com.sytazo.velsatec.read_aloud" => "Image.MiniApp.Setting.NoiseMeter",
			"com.sytazo.velsatec.keyboard" => "Image.MiniApp.Setting.Keyboard",
			"com.sytazo.velsatec.program_maximize" => "Image.MiniApp.Setting.ProgramMaximize",
			"com.sytazo.velsatec.program_minimize" => "Image.MiniApp.Setting.ProgramMinimize",
			"com.sytazo.velsatec.program_exit" => "Image.MiniApp.Setting.ProgramExit",
			"com.sytazo.velsatec.folder" => "Image.MiniApp.Setting.Folder",
			"com.sytazo.velsatec.task_manager" => "Image.MiniApp.Setting.TaskManager",
			"com.sytazo.velsatec.run_cmd" => "Image.MiniApp.Setting.RunCmd",
			_ => "Image.MiniApp.Setting.Default",
		};
		
		// An id with no matching resource falls back to the default icon, and the result is null
		// only if that resource is also missing.
		return GetImageResource(name) ?? GetImageResource("Image.MiniApp.Setting.Default");
	}

	private IImage? GetImageResource(string key)
	{
		// Looks only in this control's own Resources, with no theme variant given.
		if (this.Resources.TryGetResource(key, null, out var r) && r is IImage image)
		{
			return image;
		}
		return null;
	}

	private void AddButton_OnClick(object? sender, RoutedEventArgs e)
	{
		// With 15 entries already added, only the toast is shown and nothing moves.
		if (AddedTools.Count == 15)
		{
			var toastWindow = new ToastWindow(Lang.Current.Toast.UpToFifteenMiniAppsMost);
			toastWindow.Show();
			return;
		}

		// The button's DataContext is the list item. The item is looked up again by Id so that
		// only an entry still in MoreTools is moved.
		if (sender is Control { DataContext: ConfigMiniAppInfo data })
		{
			var info = MoreTools.FirstOrDefault(a => a.Id == data.Id);
			if (info != null)
			{
				MoreTools.Remove(info);
				// Appended at the end of the added list; this Add raises CollectionChanged, which
				// saves the new order.
				AddedTools.Add(new AddedConfigMiniAppInfo
				{
					Id = info.Id,
					Name = info.Name,
					Image = info.Image,
				});
			}
		}
	}
	
	private void RemoveButton_OnClick(object? sender, RoutedEventArgs e)
	{
		if (sender is Control { DataContext: ConfigMiniAppInfo data })
		{
			var info = AddedTools.FirstOrDefault(a => a.Id == data.Id);
			if (info != null)
			{
				// Removing raises CollectionChanged, which saves the shorter list before the item
				// is put back into MoreTools.
				AddedTools.Remove(info);
				
				// The list is rebuilt instead of inserting one item, so the "more" list stays
				// sorted. For example, removing timer (1) when MoreTools holds priorities 3 and 7
				// puts timer first.
				var list = MoreTools.ToList();
				list.Add(new MoreConfigMiniAppInfo
				{
					Id = info.Id,
					Name = info.Name,
					Image = info.Image,
					Priority = GetPriority(info.Id)
				});
				MoreTools.Clear();
				MoreTools.AddRange(list.OrderBy(m => m.Priority));
			}
		}
	}

	private void RestoreButton_OnClick(object? sender, RoutedEventArgs e)
	{
		if (_abroadSettingWindow != null)
		{
			// Subscribed on every click and unsubscribed in the handler itself, so each
			// confirmation is handled once.
			_abroadSettingWindow.Confirmed += AbroadSettingWindowOnConfirmed;
			_abroadSettingWindow.ShowConfirm(
				Lang.Current.Confirm.Tool.SureToRestore, Lang.Current.Confirm.Restore);
		}
	}
	
	private void AbroadSettingWindowOnConfirmed(object? sender, bool isConfirmed)
	{
		// Unsubscribes before checking the answer, so a cancel also leaves no handler attached.
		_abroadSettingWindow!.Confirmed -= AbroadSettingWindowOnConfirmed;
		if (!isConfirmed)
		{
			return;
		}

		// 准备新数据
		var addedItems = MiniAppsConstValues.DefaultMiniAppIds
			.Select(CreateAddedConfigMiniAppInfo);
		// Unlike UpdateData, this uses only the "more" ids and does not remove ids that are also
		// defaults.
		var moreItems = MiniAppsConstValues.MoreMiniAppIds
			.Select(CreateMoreConfigMiniAppInfo);
		
		// 更新数据
		AddedTools.CollectionChanged -= AddedToolsOnCollectionChanged;
		AddedTools.Clear();
		// Reattached before AddRange, so any change notification raised while the defaults are
		// added reaches the handler and writes them to config.
		AddedTools.CollectionChanged += AddedToolsOnCollectionChanged;
		AddedTools.AddRange(addedItems);
        
		MoreTools.Clear();
		MoreTools.AddRange(moreItems.OrderBy(m => m.Priority));
		RootScrollViewer.ScrollToHome();
		var toastWindow = new ToastWindow(Lang.Current.Toast.RestoreDefaultSuccess);
		toastWindow.Show();
	}
}
