/*
 * Shows two swipeable pages, gifts and services, each a list of gift items from GiftsViewModel.
 * The view pager and the two header buttons keep each other in step: a button click moves the
 * pager, and a page change highlights the matching button. Both lists get their own adapter, and a
 * single PropertyChanged handler on the view model refreshes whichever list changed. That handler
 * is held in a field so OnDestroyView can detach it. Tapping a row in either list passes that item
 * to the same SelectedGiftItemCommand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Graphics;

namespace Brirodor.Android.Views.Fragments
{
    using global::Android.Content;
    using global::Android.OS;
    using global::Android.Support.V4.View;
    using global::Android.Views;
    using global::Android.Widget;
    using Cirrious.MvvmCross.Binding.Droid.BindingContext;
    using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
    using Brirodor.Core.ServiceModels.ModelItems;
    using Brirodor.Core.ViewModels.DashboardViewModels;
    using Converters;
    using Core.Utils;
    using Utils;

    public class GiftsView : MvxFragment<GiftsViewModel>
    {
        /// <summary>
        /// Kept so that OnDestroyView can remove the same delegate instance that OnCreateView
        /// attached.
        /// </summary>
        private PropertyChangedEventHandler _listsChangedHandler;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // A null root means the inflated layout is not attached to the container here; the
            // returned view is what the fragment shows.
            var view = this.BindingInflate(Resource.Layout.GiftsView, null);

            var giftLabel = view.FindViewById<Button>(Resource.Id.giftLabel);
            var serviceLabel = view.FindViewById<Button>(Resource.Id.serviceLabel);
            var viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);

            // The adapter only hands back list views that already exist in the layout, so the
            // pager creates no pages of its own.
            viewPager.Adapter = new GiftPagerAdapter();

            viewPager.PageSelected += delegate (object sender, ViewPager.PageSelectedEventArgs args)
            {
                // Page 0 is the gift list and any other position is the service list, because the
                // adapter reports exactly two pages.
                if (args.Position == 0)
                {
                    giftLabel.Selected = true;
                    serviceLabel.Selected = false;
                    // #80FFFFFF is white with alpha 0x80 (128 of 255, about half transparent), so
                    // the inactive label looks dimmed next to the opaque white active one.
                    serviceLabel.SetTextColor(Color.ParseColor("#80FFFFFF"));
                    giftLabel.SetTextColor(Color.ParseColor("#FFFFFF"));

                }
                else
                {
                    giftLabel.Selected = false;
                    serviceLabel.Selected = true;
                    giftLabel.SetTextColor(Color.ParseColor("#80FFFFFF"));
                    serviceLabel.SetTextColor(Color.ParseColor("#FFFFFF"));
                }

            };

            // Both clicks animate to the target page, which raises PageSelected, so the label
            // colours are set there rather than here.
            giftLabel.Click += delegate
            {
                viewPager.SetCurrentItem(0, true);
            };
            serviceLabel.Click += delegate
            {
                viewPager.SetCurrentItem(1, true);
            };

            // Each adapter starts from the list the view model holds at this moment; later changes
            // reach it only through RefreshAdapter.
            var giftAdapter = new CustomAdapter(view.Context, ViewModel.GiftList);
            var serviceAdapter = new CustomAdapter(view.Context, ViewModel.ServiceList);

            // The lambda captures both adapters, so a change notification refreshes only the
            // adapter whose property name matches. Any other property name is ignored.
            _listsChangedHandler = delegate(object sender, PropertyChangedEventArgs args)
            {
                switch (args.PropertyName)
                {
                    case "GiftList":
                        { RefreshAdapter(giftAdapter, ViewModel.GiftList);
                            break;
                        }
                    case "ServiceList":
                        { RefreshAdapter(serviceAdapter, ViewModel.ServiceList);
                            break;
                        }
                }
            };
            // Attached after both adapters exist, because the handler uses them.
            ViewModel.PropertyChanged += _listsChangedHandler;

            var giftListView = view.FindViewById<ListView>(Resource.Id.listView);
            giftListView.Adapter = giftAdapter;

            giftListView.ItemClick += (sender, args) =>
            {
                // The row position indexes straight into the view model's list, which relies on
                // the adapter holding the same items in the same order.
                this.ViewModel.SelectedGiftItemCommand.Execute(this.ViewModel.GiftList[args.Position]);
            };

            var serviceListView = view.FindViewById<ListView>(Resource.Id.listView2);
            serviceListView.Adapter = serviceAdapter;

            serviceListView.ItemClick += (sender, args) =>
            {
                // Service rows go to the same command as gift rows; only the source list differs.
                this.ViewModel.SelectedGiftItemCommand.Execute(this.ViewModel.ServiceList[args.Position]);
            };

            return view;
        }

        /// <summary>
        /// The view model outlives this view, so the view's handler is taken off it here.
        /// </summary>
        public override void OnDestroyView()
        {
            ViewModel.PropertyChanged -= _listsChangedHandler;
            base.OnDestroyView();
        }

        /// <summary>
        /// Copies the view model's list into the adapter's own list in place, so the adapter keeps
        /// its list instance, and then redraws.
        /// </summary>
        private void RefreshAdapter(CustomAdapter adapter, IList<GiftItem> itemsSourceList)
        {
            // Element-wise comparison; when both lists already hold the same items in the same
            // order, nothing is copied.
            var equalsItemsSources = adapter.Items.SequenceEqual(itemsSourceList);

            if (!equalsItemsSources)
            {
                var items = adapter.Items;

                // With a null adapter list nothing is copied, but the redraw below still runs.
                if (items != null)
                {
                    items.Clear();
                    foreach (var giftItem in itemsSourceList)
                    {
                        items.Add(giftItem);
                    }
                }
            }

            // Runs on every call, even when the lists matched, so the rows are redrawn either way.
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Two-page adapter that returns list views already in the layout instead of inflating new
        /// ones.
        /// </summary>
        private class GiftPagerAdapter : PagerAdapter
        {
            public override bool IsViewFromObject(View view ,Java.Lang.Object @object)
            {
                // A page counts as its view only when it is that same view object.
                return view == @object as View;
            }

            public override int Count
            {
                get { return 2; }
            }

            /// <summary>
            /// Position 0 maps to listView and 1 to listView2; Count limits the pager to those two
            /// positions.
            /// </summary>
            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                int resId = 0;
                switch (position)
                {
                    case 0:
                        resId = Resource.Id.listView;
                        break;
                    case 1:
                        resId = Resource.Id.listView2;
                        break;
                }
                // Looks the view up in the container and adds nothing to it.
                return container.FindViewById(resId);
            }
        }

        /// <summary>
        /// List adapter that draws each GiftItem with the GiftsCell layout through ViewHolderImpl.
        /// </summary>
        private class CustomAdapter : MyBaseAdapter<GiftItem>
        {
            public CustomAdapter(Context context, IList<GiftItem> items = null)
                : base(context, Resource.Layout.GiftsCell, items)
            { }

            /// <summary>
            /// Left empty: rows here keep no selection state to clear.
            /// </summary>
            public override void UnSelectAllItems()
            {
            }

            protected override ViewHolder CreateViewHolder(View convertView, int position)
            {
                return new ViewHolderImpl(convertView);
            }

            /// <summary>
            /// Looks up the cell's child views once when the holder is made, so SetValues only
            /// assigns values.
            /// </summary>
            private class ViewHolderImpl : ViewHolder
            {
                private readonly ImageView _pictureView;
                private readonly TextView _coinValueTextView;
                private readonly TextView _itemNameTextView;
                private readonly TextView _descriptionTextView;
                /// <summary>
                /// Read once for each holder from the shared text source and reused for every item
                /// that holder shows.
                /// </summary>
                private readonly string _moneyText;

                public ViewHolderImpl(View convertView)
                {
                    _pictureView = convertView.FindViewById<ImageView>(Resource.Id.ivPicture);
                    _coinValueTextView = convertView.FindViewById<TextView>(Resource.Id.cointValueTextView);
                    _itemNameTextView = convertView.FindViewById<TextView>(Resource.Id.itemNameTextView);
                    _descriptionTextView = convertView.FindViewById<TextView>(Resource.Id.descriptionTextView);
                    _moneyText = SharedTextSourceSingleton.Instance.SharedTextSource.GetText("MoneyText");
                }

                public override void SetValues(GiftItem listItem)
                {
                    // The picture comes from ListImg through GiftPictureValueConverter.
                    _pictureView.SetImageDrawable(GiftPictureValueConverter.ConvertToDrawable(listItem.ListImg));
                    // For example, a PointValue of 150 shows as "150", a space, then the shared
                    // money text.
                    _coinValueTextView.Text = listItem.PointValue + " " + _moneyText;
                    _itemNameTextView.Text = listItem.Name;
                    _descriptionTextView.Text = listItem.Description;
                }
            }
        }
    }
}
