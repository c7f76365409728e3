/*
 * Chooses the first screen after the splash. Without internet, a dialog offers to continue to
 * login or to close the app. With internet, a first run goes to country and language setup and a
 * user who has not allowed yet goes to the allow page. Anyone else triggers SaveUrl, whose result
 * fills settings (links, allowed countries and languages, the service URL for the saved country).
 * Init is then called against that URL; it fills the same settings again and compares the gcc
 * change timestamp to choose between the allow page, the dashboard and login.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Brirodor.Core.Enums;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using Brirodor.Core.ViewModels.PopupViewModels;

namespace Brirodor.Core.ViewModels
{
	public class ExtendedSplashViewModel : MainViewModel
	{
		public ExtendedSplashViewModel(IViewModelParams param)
			: base(param)
		{
			// The language is applied from the parameters first, and IsAfterRegistration is reset
			// each time this view model is built.
			SetLanguage(param);

			Settings.IsAfterRegistration = false;
		}

		public void NavigateFirstView()
		{
			switch (NetworkService.CheckInternet())
			{
				case NetworkEnum.Available:
					// Order matters: the first-run check comes before the allow check, and either
					// one returns before any service call is made.
					if (Settings.SaveFirstRun)
					{
						ShowViewModel<CountryAndLanguagesViewModel>();
						return;
					}

					if (!Settings.SaveAllowPage)
					{
						Settings.IsAfterRegistration = false;
						ShowViewModel<AllowViewModel>();
						return;
					}

					// SaveUrl is the first of two chained service calls; its callback either picks
					// the next screen or starts Init.
					BrirodorServiceSingleton.Instance.Service.SaveUrl((b, data, status) =>
						{
							if (b && data != null)
							{
								if (data != null)
								{
									Settings.SaveGcc = data.gcc_url;
									Settings.SaveHelp = data.help_url;
									Settings.SaveNews = data.news_url;

									var countries = new ObservableCollection<CountriesCodeEnum>();
									var languages = new ObservableCollection<LanguagesEnum>();

									// Each comma-separated code that names an enum member is
									// kept and any other is skipped; "DE,FR" gives two entries.
									string[] co = data.allowed_ctrcodes.Split(',');
									foreach (var item in co.Where(x => Enum.IsDefined(typeof(CountriesCodeEnum), x.Trim())))
										countries.Add((CountriesCodeEnum)Enum.Parse(typeof(CountriesCodeEnum), item));

									string[] la = data.allowed_languages.Split(',');
									foreach (var item in la.Where(x => Enum.IsDefined(typeof(LanguagesEnum), x.Trim())))
										languages.Add((LanguagesEnum)Enum.Parse(typeof(LanguagesEnum), item));

									// The saved lists replace the earlier ones entirely, so a
									// response that names no known codes leaves them empty.
									Settings.SaveAllCountries = countries.ToList();
									Settings.SaveAllLanguages = languages.ToList();

									// The first entry whose ctrcode equals the saved country's
									// name sets SaveUrl; if none matches, the earlier SaveUrl
									// stays.
									foreach (var serviceUrlItem in data.service_urls)
									{
										if (serviceUrlItem.ctrcode == Settings.SaveCountry.ToString())
										{
											Settings.SaveUrl = serviceUrlItem.url;
											break;
										}
									}
									// Settings.SaveUrl is read when Init is called, after the loop
									// above, so Init uses the URL just chosen for the saved
									// country.
									BrirodorServiceSingleton.Instance.Service.Init((suc, dat, initStatus) =>
										{
											if (suc && dat != null)
											{
												if (dat != null)
												{
													// Init's answer overwrites the settings that SaveUrl
													// filled, so Init's values are the ones kept.
													Settings.SaveGcc = dat.gcc_url;
													Settings.SaveHelp = dat.help_url;
													Settings.SaveNews = dat.news_url;

													var countries1 = new ObservableCollection<CountriesCodeEnum>();
													var languages1 = new ObservableCollection<LanguagesEnum>();

													string[] cou = dat.allowed_ctrcodes.Split(',');
													foreach (var item in cou.Where(x => Enum.IsDefined(typeof(CountriesCodeEnum), x.Trim())))
														countries1.Add((CountriesCodeEnum)Enum.Parse(typeof(CountriesCodeEnum), item));

													string[] lan = dat.allowed_languages.Split(',');
													foreach (var item in lan.Where(x => Enum.IsDefined(typeof(LanguagesEnum), x.Trim())))
														languages1.Add((LanguagesEnum)Enum.Parse(typeof(LanguagesEnum), item));

													Settings.SaveAllCountries = countries1.ToList();
													Settings.SaveAllLanguages = languages1.ToList();

													foreach (var serviceUrlItem in dat.service_urls)
													{
														if (serviceUrlItem.ctrcode == Settings.SaveCountry.ToString())
														{
															Settings.SaveUrl = serviceUrlItem.url;
															break;
														}
													}
													// Both sides are compared as formatted strings, so a
													// change of even one millisecond stores the new
													// value and sends the user back to the allow page.
													if (GetTimestamp(dat.gcc_change) != Settings.SaveGccChange)
													{
														Settings.SaveGccChange = GetTimestamp(dat.gcc_change);
														Settings.IsAfterRegistration = false;
														ShowViewModel<AllowViewModel>();
													}
													else
													{
														// With an unchanged timestamp, a saved user who
														// chose remember-me goes to the dashboard; with no
														// saved user, or without remember-me, the user goes
														// to login.
														if (Settings.SaveUser != null)
														{
															if (Settings.SaveUser.IsRememberMe)
																ShowViewModel<DashboardViewModel>();
															else
																ShowViewModel<LoginViewModel>();
														}
														else
															ShowViewModel<LoginViewModel>();
													}
												}
											}
											else
											{
												// If Init fails or sends nothing, the app still
												// continues with the login or dashboard, using
												// settings saved earlier.
												if (Settings.SaveUser != null && Settings.SaveUser.IsRememberMe)
													ShowViewModel<DashboardViewModel>();
												else
													ShowViewModel<LoginViewModel>();
											}
										}, Settings.SaveUrl);
								}
							}
							// So does a failed SaveUrl, or one that sends nothing.
							else if (Settings.SaveUser != null && Settings.SaveUser.IsRememberMe)
								ShowViewModel<DashboardViewModel>();
							else
								ShowViewModel<LoginViewModel>();
						});
					break;
				default:
					// Confirming goes on to login without any service call; declining closes the
					// app.
					DialogService.ShowConfirmDialogBox(b =>
						{
							if (b)
								ShowViewModel<LoginViewModel>();
							else
								DialogService.CloseApp();
						}, SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("NoneLoginInternet"), SharedTextSource.GetText("Next"), SharedTextSource.GetText("ExitHeader"));
					break;
			}
		}

		/// <summary>
		/// Formats with the fixed pattern yyyyMMddHHmmssfff, so two values give the same string
		/// only if they agree to the millisecond; anything finer than a millisecond is dropped.
		/// </summary>
		public string GetTimestamp(DateTime value)
		{
			return value.ToString("yyyyMMddHHmmssfff");
		}
	}
}
