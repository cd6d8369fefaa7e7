using UnityEngine;
using TCar.Save;

namespace TCar.Menu {
  public enum PageID { iStart }

  /// <summary>
  /// The menu's pages, one GameObject per PageID.
  /// </summary>
  public class Menu1 : MonoBehaviour {
    public GameObject[] pages;
  } // end class Menu1

  public static class MenuCon {
    private static Menu1 menu;

    public static void init(){
      menu = GameControl.o.menuCon;
      showPage(-1);
    }
    public static void enterAtPage(PageID pid){
      showPage((int)pid);
    }
    /// <summary>
    /// Drives the transitions of Sim while it is warming or cooling.
    /// </summary>
    public static void updateFrame(){
      if(Sim.stateChanges){
        Sim.onStateStarting();
        Sim.onStateStopping();
      }
    }
    /// <summary>
    /// The start page's button: leaves the menu and resumes the game.
    /// </summary>
    public static void play(){
      Storage.import();
      showPage(-1);
      GameCon.changeMenuMode(-1);
      GameCon.changePauseMode(-1);
    }

    private static void showPage(int pid){
      for(int i = 0; i < menu.pages.Length; i++){
        menu.pages[i].SetActive(i == pid);
      }
    }
  } // end class MenuCon
} // end namespace TCar.Menu
