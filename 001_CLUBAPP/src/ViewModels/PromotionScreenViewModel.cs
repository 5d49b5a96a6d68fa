/*
 * Exposes a title and image list for a promotion screen, both set once from the constructor
 * arguments.
 */
using CLUBAPP.Models;
using MvvmHelpers;

namespace CLUBAPP.ViewModels;

public class PromotionScreenViewModel : MvvmHelpers.BaseViewModel
{
    public ObservableRangeCollection<ClubFoodMenuApp> GalleryList { get; } = new();

    private string _ScreenTitle;

    public PromotionScreenViewModel(List<ClubFoodMenuApp> imagelist, string title)
    {
        ScreenTitle = title;
        GalleryList.ReplaceRange(imagelist);
    }

    public string ScreenTitle
    {
        get => _ScreenTitle;
        set => SetProperty(ref _ScreenTitle, value);
    }
}
