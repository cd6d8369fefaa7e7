/*
 * Supplies shuffled three-line texts and holds per-car stats, health and fuel-tank state that
 * advance through updateFrame calls. ThreeLiners loads a fixed table of three-string rows and
 * shuffles an index permutation once in createList; getItem then walks that permutation in steps.
 * CarHealth passes damage and frame updates to two CarHeart objects, and each one flashes an alpha
 * value for a fixed number of sine sign changes after a large enough hit. CarTank burns fuel every
 * frame, adds fuel in fixed steps on fill requests, and springs a pump gauge whose scale and
 * colors follow its position. The init methods must run before import and updateFrame, because
 * only init sets the cc references and the pump's color grade.
 */
using UnityEngine;

namespace TCar {
  /// <summary>
  /// Hands out rows of a fixed text table in a random order that stays the same until createList
  /// runs again. createList must be called before getItem: until then count is zero and indices is
  /// null, so getItem throws.
  /// </summary>
  public class ThreeLiners {

    /// <summary>
    /// Table of rows with three strings each; columns 0, 1 and 2 are copied into row1, row2 and
    /// row3 of item.
    /// </summary>
    public  string [,] items;
    /// <summary>
    /// pos is the next slot in the shuffled order, kept in 0..count-1 by getItem for non-negative
    /// steps; count is the number of table rows, set in createList.
    /// </summary>
    int pos, count;
    /// <summary>
    /// Permutation of 0..count-1: slot k of the shuffled order shows table row indices[k].
    /// </summary>
    int [] indices;
    /// <summary>
    /// Random keys that shuffleItems sorts together with indices; after the shuffle they are left
    /// sorted and play no further part.
    /// </summary>
    float [] sortkeys;
    /// <summary>
    /// The single instance that getItem fills and returns each time, so a caller that keeps the
    /// reference sees its three rows replaced on the next getItem call.
    /// </summary>
    public  ThreeLiner item = new ThreeLiner();

    public ThreeLiners () { }

    /// <summary>
    /// Returns the row at the current slot, then moves the slot forward by step, wrapping at count.
    /// With step 1, every row comes up once per count calls before the order repeats; duplicate
    /// rows in the table count as separate rows. Example: count 5, pos 3, step 4 reads slot 3 and
    /// leaves pos at (3 + 4) % 5 = 2.
    /// </summary>
    public  ThreeLiner getItem(int step) {
      int i = indices[pos % count];
      item.row1 = items[i,0];
      item.row2 = items[i,1];
      item.row3 = items[i,2];
      // The read happens before the advance, so the first call after createList returns slot 0.
      pos = (pos + step) % count;
      return item;
    }
    /// <summary>
    /// Fills the table, takes its row count, then shuffles; the shuffle needs count, so these three
    /// steps must stay in this order.
    /// </summary>
    public  void createList() {
      loadItems();
      count = items.GetLength(0);
      shuffleItems();
    }

    void loadItems() {
      // Every row must have exactly three entries for the rectangular initializer to compile; the
      // order here is only the starting order before shuffling.
      items = new [,]

        {{"Green", "is the new", "Blue"},
         {"Drive", "Fair", ""},
         {"Drive", "Sane", ""},
         {"Ferry", "Tails", ""},
         {"Furry", "Roads", ""},
         {"Tasty", "Tires", ""},
         {"Rubber", "Gums", ""},
         {"Ain't", "Beer", ""},
         {"Beer", "Truck", ""},
         {"Lorries", "Unlimited", ""},
         
          {"Sixteen", "Tons", "you load"},
         {"O.M.G.", "Transports", ""},
         {"High", "Wheels", ""},
         {"Gob's", "Garbage", ""},
         {"Trashers", "United", ""},
         {"Wheel", "On", ""},
         {"", "?", ""},
         {"Desire", "Deliveries", ""},
         {"Feels", "On", "Wheels"},
         {"YEP", "Parcels", ""},
         {"Free", "To", "Pass"},
         {"Needs", "Tuning", ""},
         {"FM", "96.3", "Radio"},
         {"Free", "for", "Overhaul"},
         {"Carl's", "Cargoes", ""},
         {"Tumbly", "Tires", ""},
         {"Chake's", "Cheese", ""},
         {"Service", "Me", ""},
         {"Tuning", "Time", ""},
         {"Nerds", "Negligees", ""},
         {"Big", "Bubble", "Gums"},
         {"8", "Milion", "Miles"},
         {"The", "Heavier", "You Load"},
         {"Don't", "Do", "Trucks"},
         {"Wheels", "Of", "Fury"},
         {"Bloomy", "Prospects", ""},
         {"Cargonite", "Insite", ""},
         {"GoGoGo", "Transports", ""},
         {"India", "12K Miles", "Ahead"},
         {"Clear", "To Pass", ""},
         {"Long Way", "Rollin", ""},
         {"The Road", "Is My Home", ""},
         {"Chemical", "Waste", ""},
         {"Bitterfeld", "Is Not Far", ""},
         {"Pills &", "More", ""},
         {"", "Beer", ""},
         {"Arial", "Airlines", ""},
         {"Drink", "B4U", "Drive"},
         {"Cast", "Away", "Cargoes"},
         {"Left", "Sock", "Deliveries"},
         {"Lost", "&", "Found"},
         {"Factory", "Outlet", ""},
         {"Welcome", "To", "Trudering"},
         {"Missed", "Mixed", "Items"},
         {"Worn", "Sportswear", ""},
         {"Mixed", "Content", ""},
         {"No. 1", "Veggie", "Chickens"},
         {"Dog", "Water", ""},
         {"Joony", "Tea", ""},
         {"Dogs", "Fav", ""},
         {"Drive", "Bumpy", ""},
         {"Secret", "Inside", ""},
         {"Play", "More", ""},
         {"Bratwurst", "Point", "Is Not Far"},
         {"Play More", "", "Skip Chore"},
         {"LUK", "Ahead", ""},
         {"Not", "Exactly", "Brickworld"},
         {"Almost", "About", ""},
         {"Look", "A", "Hat"},
         {"Worn", "Wigs", ""},
         {"Wear", "More", "Wigs"},
         {"Ok", "with", "Tipping"},
         {"Newbs", "Noodles", ""},
         {"Petuna", "Petrol", ""},
         {"Rate", "My", "Driving"},
         {"Driving", "Good ?", ""},
         {"Garb's", "Garbage", ""},
         {"Don't Ask", "for my", "Licence"},
         {"Big", "Data", "Container"},
         {"Fearsome", "Freight", ""},
         {"Lucky", "Load", ""},
         {"Nothing", "Inside", "So Don't Ask"},
         {"", "void", ""},
         {"Dash", "if you", "Dare"},
         {"Rossmeyer", "Roses", ""},
         {"Tulip", "Transports", ""},
         {"Mongo", "Motors", ""},
         {"Play", "Congo", "Bongo"},
         {"Cheesy", "Roads", ""},
         {"Nutty", "Nurbs", ""},
         {"Don't", "Wake Up", "Driver"},
         {"Notice", "Something ?", ""},
         {"(( You ))", "Again", "!"},
         {"Your", "Mother", ""},
         {"Furry", "Roads", ""},
         {"Fury", "Roars", ""},
         {"Mad", "At Max", "Dot Com"},
         {"So", "Trucky", ""},
         {"Trippy", "Truck", "Transports"},
         {"Not", "Quite", "Lemon"},
         {"Not", "Exactly", "Green"},
         {"Drive Sober", "Like Me.", ""},
         {"Bratwurst", "Point", ""},
         {"Drive-In", "50 Miles", "Ahead"},
         {"Ken Trucky", "Cried Frigging", "Dishes"},
         {"Next", "Rubber", "Duck"},
         {"Avoid", "Distance", ""},
         {"Halfway", "Home", ""},
         {"Drivers", "Seat", "is Free"},
         {"Hitchhikers", "Heaven", ""},
         {"Mountain", "closed for", "Repairs"},
         {"Heaven", "Open", "24h"},
         {"Like me", "if you are", "like Me"},
         {"Pedestrians", "will be", "run over."},
         {"Honey", "Wheels", ""},
         {"Roll", "Over", "Beethoven"},
         {"RPM", "Parcels", ""},
         {"Less RPM", "but more HP", "than You."},
         {"Blitz", "Bring", "Service"},
         {"RollinFood", "Meals", ""},
         {"Rolley", "Roads", ""},
         {"Rubby", "Roads", ""},
         {"Packin", "Pals", "Inc."},
         {"Trash", "Titan", "Tom"},
         {"Doody", "Free", "Articles"},
         {"", "Inflatables", ""},
         {"Puppies", "&", "Dolls"},
         {"Your", "Ad", "Here"},
         {"Dude", "Deliveries", ""},
         {"Ok", "Drives", ""},
         {"I", "take", "Hitchhikers"},
         {"I ", "accept", "Hitchhikers"},
         {"Honk", "when", "Hot"},
         {"Schmuck", "Services", ""},
         {"Dogs", "Allowed", ""},
         {"Jodel", "Journeys", ""},
         {"Happy", "Juice", ""},
         {"", "Groceries", ""},
         {"", "Bio Waste", ""},
         {"", "Big Load", ""},
         {"Big", "Loads", "Inc"},
         {"Light", "Metals", ""},
         {"Caution", "Flammable", "Content"},
         {"Non", "Explosives", ""},
         {"Not", "A", "Number"},
         {"", "Ores", ""},
         {"Empty", "Inside", ""},
         {"", "Crates", ""},
         {"Farming", "Needs", ""},
         {"", "Accessories", ""},
         {"Whats", "Inside", ""},
         {"Interesting", "Content", ""},
         {"Take Up", "On Me", ""},
         {"", "Behave", ""},
         {"B", "Have", "N"},
         {"", "Commodore", ""},
         {"Sunshine", "Sales", ""},
         {"Blizzard", "Deliveries", ""},
         {"Roughly", "Rolls", ""},
         {"GoGo", "4", "Glory"},
         {"Almost", "Yet", ""},
         {"Yeti", "Transports", ""},
         {"Lush", "Logistics", ""},
         {"", "Soap", ""},
         {"Soap", "&", "Services"},
         {"Clumsy", "Cargoes", ""},
         {"OnTime", "Deliveries", ""},
         {"Red", "Flash", "Deliveries"},
         {"Dash", "Deliveries", ""},
         {"Why", "Green", ""},
         {"Default", "&", "Riches"},
         {"Lore's", "Lorries", ""},
         {"Inflame", "ables", ""},
         {"Call for", "Dream Job", "060-889"},
         {"Heaven", "Next Turn", "Left"},
         {"", "Firecrackers", ""},
         {"", "WoolWare", ""},
         {"", "Wools & Tools", ""},
         {"Suprise", "Box", ""},
         {"Boring", "Ad", ""},
         {"Your", "Mother", ""},
         {"Cans", "Crates", "Barrels"},
         {"Follow", "Mee", ""},
         {"", "inflammable", ""},
         {"", "Fire Proof", ""},
         {"Dry", "Ice", ""},
         {"64", "Tons", ""},
         {"Why", "Not ?", ""},
         {"Seventy", "Three", ""},
         {"Hot", "Coffee", ""},
         {"Think", "Twice", "Transports"},
         {"Triple", "TTT", "Transports"},
         {"Roamy", "Roads", ""},
         {"", "Roadenary", ""},
         {"Miles", "Mania", ""},
         {"", "55 Miles", ""},
         {"TopSpeed", "Already", ""},
         {"Speedy", "Solutions", ""},
         {"Quality", "over", "Quickness"},
         {"Tricky", "Traffics", ""},
         {"Cargo", "Master", ""},
         {"Gifts", "n", "More"},
         {"Sober", "Solutions", ""},
         {"Add", "Ad", "Here"},
         {"Another", "Message", ""},
         {"Deep", "Message", ""},
         {"Furry", "Foods", ""},
         {"Lost", "Wigs", ""},
         {"Lefts", "Socks", "Ltd."},
         {"Mars", "Mission", "Applicants"},
         {"Moon", "Colony", "Candiates"},
         {"", "Fugitives", ""},
         {"Jailhouse", "Inmates", ""},
         {"", "Homecomers", ""},
         {"Thingy", "Parts", ""},
         {"Why ?", "", "Plz. Specify"},
         {"Cargo", "Warrior", ""},
         {"Considerable", "Torque", ""},
         {"Driven", "By", "Nature"},
         {"Running on", "Fuel Cells", "(just kidding)"},
         {"Bring", "Back", "Service"},
         {"Total", "Eclipse", "Articles"},
         {"Why", "Do It", "Yourself ?"},
         {"Tools", "&", "Manuals"},
         {"Books", "Big", "Sellout"},
         {"", "E-Books", ""},
         {"Memory", "Sticks", ""},
         {"Wireless", "LAN", "Cables"},
         {"Hot", "Air", ""},
         {"", "Parfumes", ""},
         {"", "Cosmetics", ""},
         {"Missing", "Left", "Socks"},
         {"Jack", "In", "Boxes"},
         {"Boxed", "Jacks", ""},
         {"Upgrades", "Powerups", "Goodies"},
         {"Blocky", "Sprites", ""},
         {"Colored", "Pixels", ""},
         {"Liquid", "Nitrogen", ""},
         {"", "Polygons", ""},
         {"2nd Hand", "Vectors", ""},
         {"Additional", "Dimensions", ""},
         {"Extra", "Low", "Resolutions"},
         {"Cleaning", "Agents", ""},
         {"Problem", "Childs", ""},
         {"All", "The Good", "Things"},
         {"Triple", "Guess", "Transports"},
         {"", "Goblins", ""},
         {"Liquid", "Hydrogen", ""},
         {"Hero", "On", "Vacation"},
         {"", "Trolls", ""},
         {"Ironic", "Jokes", ""},
         {"Heavens'", "Gates", "& Stairways"},
         {"Guess", "What", ""},
         {"Grilled", "Goods", ""},
         {"Fresh", "Conserves", ""},
         {"Frumpy", "Cookies", ""},
         {"half", "baked", "ideas"},
         {"High", "Quality", "Hopes"},
         {"Chowder", "Rolls", ""},
         {"Hydrogen", "Powered", "(just kidding)"},
         {"Zoo", "Food", ""},
         {"Monkeys", "Favorite", ""},
         {"Moonkey", "Buzzness", ""},
         {"Ferry", "Tails", ""},
         {"Proud", "Pig", "Cosmetics"},
         {"Watch", "Your", "Twelve"},
         {"Twilight", "Trucks", ""},
         {"Liquid", "Contents", ""},
         {"Tucker", "Tom", ""},
         {"Crazy", "Carries", ""},
         {"Anything", "Transports", ""},
         {"Stuff", "Services", ""},
         {"Roadeo", "Active", "Materials"},
         {"SAFE", "Goods", ""},
         {"Core", "Cargoes", ""},
         {"Missing", "Parts", ""},
         {"Tourist", "Guide", ""},
         {"Falling", "Tree", "Transports"},
         {"Sorry", "this is my", "Top Speed"},
         {"Green", "is the", "Color"},
         {"Lime", "is a", "Color ?"},
         {"50", "Shades", "of Green"},
         {"Bio", "Waste", ""},
         {"Jungle", "Accessories", ""},
         {"", "So 2.5D", ""},
         {"Trucky", "Dreams", ""},
         {"Tasty", "Unhealthy", "Food"},
         {"You're", "Alright", ""},
         {"Three", "Line", "Message"},
         {"Trippy", "Roads", ""},
         {"Good", "Graphics", ""},
         {"Full", "of", "Food"},
         {"Healthy", "Food", ""},
         {"", "Medicals", ""},
         {"Hot", "Pizza", ""},
         {"Tuckers", "Trash", ""},
         {"(don't)", "Feed", "Driver"},
         {"Zero", "Carb", "Foods"},
         {"Honk", "when", "Hungry"},
         {"Mixed", "Pickles", ""},
         {"Almost", "Logistics", ""},
         {"Quite", "Fast", ""},
         {"Not", "Very", "Slow"},
         {"Overhaul", "Me", ""},
         {"More", "To Come...", ""},
         {"4Eva", "Now", ""},
         {"", "Milk", ""},
         {"", "White Cake", ""},
         {"", "Goods", ""},
         {"", "Trash", ""},
         {"", "SAFE", ""},
         {"", "Neva Stop", ""},
         {"Vega", "Vans", ""},
         {"Sylent", "Green", ""},
         {"Good", "Intents and", "Advices"},
         {"Bitter", "Lemon", ""},
         {"At", "TopSpeed", "Already"},
         {"Chewy", "Teeth", "Implants"},
         {"UFO", "Parts", ""},
         {"Repair", "Tools", ""},
         {"Yummy", "Gums", ""},
         {"Chubby", "Chicken", ""},
         {"Fat", "Happy", "Pigs"},
         {"Over", "Load", ""},
         {"Chucks", "Truck", ""},
         {"End", "Of The", "Road"},
         {"Turn", "or", "Break"},
         {"Never", "Brake", ""},
         {"I Brake", "For", "Pedestrians"},
         {"Mail Me", "At", "Dot Com"},
         {"Hot", "And", "Spicy"},
         {"Makes", "Sense", ""},
         {"Possibly", "Parcels", ""},
         {"", "SaYes", ""},
         {"In", "Flame", "Ables"},
         {"Fat", "- X -", ""},
         {"Mixed", "Contents", ""},
         {"Fresh", "Contents", ""},
         {"", "Breakables", ""},
         {"Watch", "Tail", ""},
         {"Not", "Yellow", ""},
         {"Almost", "About", ""},
         {"Blocky", "Roads", ""},
         {"Name", "the", "Game"},
         {"Full", "Throttle", ""},
         {"You are", "the One", ""},
         {"Safe", "Us", ""},
         {"Meaningful", "Message", ""},
         {"Blocks", "Ahead", ""},
         {"May", "B", "Yes"},
         {"", "Fireworks", ""},
         {"", "No Danger", ""},
         {"Trucky", "Roads", ""},
         {"Wild", "Wild", "Wheels"},
         {"micro", "UPS", ""},
         {"Heavy", "Load", ""},
         {"", "Not Crossy", ""},
         {"", "Road Ahead", ""},
         {"Not", "Precisely", "A Motel"},
         {"Almost", "Yes", ""},
         {"Sky", "Ltd.", ""},
         {"Mush", "Rooms", ""},
         {"Hotel", "on", "Wheels"},
         {"A Bit", "of Bytes", ""},
         {"Bitty", "Bytes", ""},
         {"Re", "Lags", ""},
         {"No. 1", "Porsche", ""},
         {"PAL", "Parcels", ""},
         {"Lucky", "Lorries", ""},
         {"Voxel", "Deliveries", ""},
         {"4th", "Dimension", "Drives"},
         {"Sign", "Here", "....."},
         {"", "CuBeX", ""},
         {"A", "void", ""},
         {"Nuthin", "Inside", ""},
         {"Intall", "Insight", ""},
         {"Brainy", "Deliveries", ""},
         {"Not Yet", "But Almost", "Deliveries"},
         {"Oky Doky", "Transports", ""},
         {"Pencils", "&", "Rubbers"},
         {"Safe", "To", "Bail"},
         {"Barf Barf !", "Yummy", "Dog Food"},
         {"Three", "Wishes", "Left"},
         {"Brezels", "&", "Beer"},
         {"Amazing", "Story", ""},
         {"Hydrogen", "Free", "Water"},
         {"Bridges", "Happen", ""},
         {"No Accident", "", "Since 1986"},
         {"Barrel", "O", "Beer"},
         {"Not", "Blitzed", "Since 1995"},
         {"Fake", "Furniture", ""},
         {"Real", "Tortoises", ""},
         {"Smile", "A While", ""},
         {"On", "Autopilot", ""},
         {"High Grade", "Coffee Beans", ""},
         {"Care Free", "", "Since 2003"},
         {"", "Diplomas", ""},
         {"Fresh", "Fruits", ""},
         {"Splicy", "Splines", ""},
         {"Concrete", "Rubble", ""},
         {"Drivers", "Asleep", ""},
         {"Did I miss", "Something", ""},
         {"", "Destructables", ""},
         {"Busy", "Beziers", ""},
         {"O    =", "v", "  __/"},
         {"Division", "By Zero", "Tolerance"},
         {"Noobs", "United", ""},
         {"Mixed", "Garbage", ""},
         {"Game", "Objects", ""},
         {"Angry", "Sprites", ""},
         {"Worn", "Wearables", ""},
         {"Coffee", "Break ?", ""},
         {"Bob's", "Brunches", ""},
         {"Market", "Analysts", ""},
         {"Every Dog", "Has", "His Day"},
         {"Doggy", "Days", ""},
         {"Mheeeeoww!", "Delicious", "Cat Chowder"},
         {"Farmer Freds", "Nutritious", "Nuts"},
         {"Buy", "Blocko", "Bricks"},
         {"Mediocre", "Funny", "Inflatables"},
         {"", "Antiques", ""},
         {"Needful", "Things", ""},
         {"Second", "Hands", ""},
         {"Used", "Brideware", ""},
         {"Used", "Phone", "Books"},
         {"",  "Softskills", ""},
         {"Obnoxious", "Organigrams", ""},
         {"Washing", "Powder", ""},
         {"",  "Bubbles", ""},
         {"",  "Fresh Eggs", ""},
         {"",  "Ice Cream", ""},
         {"Amish'", "Accessories", ""},
         {"Super", "Strings", ""},
         {"Higgs", "Particles", ""},
         {"Better", "Learn", "To Drive"},
         {"Whacky", "Wheels", ""},
         {"We Take", "Ur Garbage", "Too !"},
         {"Drive", "Relaxed", "Like Me."},
         {"",  "Mousetraps", ""},
         {"Plentyful", "Things", ""},
         {"Frozen", "Fire", ""},
         {"Melissas", "Mashed", "Potatoes"},
         {"Marvellous", "Marbles", ""},
         {"Fried", "Farming", "Goods"},
         {"Strange", "Quarks", ""},
         {"Bye", "Products", ""},
         {"Mongo", "Bongo", ""},
         {"Pee's", "Nuts", ""},
         {"Tumble", "Dryers", ""},
         {"Mixed", "Particles", ""},
         {"Crispy", "Chubby", "Cheeks"},
         {"Hog", "Yowls", ""},
         {"Super", "Positions", ""},
         {"Lost & Found", "Ebay", "Auctions"},
         {"Tool", "Kids", ""},
         {"Drive by", "If You", "Dare"},
         {"Catch Me", "If You Can", ""},
         {"Mad", "Macs", ""},
         {"Good", "Ideas", ""},
         {"Interesting", "Stories", ""},
         {"Elevator", "Parts", ""},
         {"Weird", "Tires", ""},
         {"Slow", "Fried", "Crabs"},
         {"Credible", "Content", ""},
         {"Ok", "Logistics", ""},
         {"Only half", "Lightyear", "to go"},
         {"Non", "Radio", "Actives"},
         {"The Answer", "Is", "Maybe"},
         {"Why Not", "Deliveries", ""},
         {"Thrust", "In", "Cheese"},
         {"Quick", "Sand", ""},
         {"Oriental", "Spices", ""},
         {"Cheap", "Luxury", "Goods"},
         {"Priceless", "Trash", ""},
        };
    }

    /// <summary>
    /// Builds a random permutation by pairing each index with a random key and sorting both arrays
    /// by the keys. Example: keys 0.7, 0.2, 0.9 for indices 0, 1, 2 sort to 0.2, 0.7, 0.9, leaving
    /// indices 1, 0, 2. Each call allocates new arrays and a fresh order; pos is not reset.
    /// </summary>
    void shuffleItems ()
    {
      indices = new int[count];
      sortkeys = new float[count];
      
      //init null-sortarrays
      for (int i=0; i< count; i++) {
        // Identity start, so after sorting each row index still appears exactly once.
        indices[i] = i;
      }
      for (int i=0; i< count; i++) {
        // Random.value lies in 0..1; Array.Sort(keys, items) below reorders indices in step with
        // sortkeys, so the index order follows the random key order.
        sortkeys[i] = Random.value;
      }
      //do the sorting
      System.Array.Sort (sortkeys, indices);
      
    }

    /// <summary>
    /// Logs every row with its table index, in table order rather than the shuffled order that
    /// getItem uses.
    /// </summary>
    void showList() {
      for (int i=0; i<count; i++) {
        Debug.Log ("ThreeLiners.item(" +i+ ") " + items[i,0] +" "+ items[i,1] +" "+ items[i,2]);
      }
    }

  }


//------------------------------------------------------ stats

  [System.Serializable]
  public class CarStats {
    /// <summary>
    /// Plain data for one car's fuel, cargo and three health values, with a dirty flag beside each
    /// group.
    /// </summary>
    public float fuelNow, fuelCapacity;
    public float fuelConsumption;
    public bool fuelDirty;
    public float cargoLoaded, cargoCapacity;
    public bool cargoDirty;
    public float healthGear, healthBody, healthPower;
    public bool healthDirty;
    
    public CarStats () { }
    /// <summary>
    /// Raises all three dirty flags; the numeric fields keep their defaults or earlier values.
    /// </summary>
    public void init() {
      setDirty ();
    }
    public void setDirty() {
      fuelDirty = true; cargoDirty = true; healthDirty = true;
    }
    /// <summary>
    /// Copies every value field from a SaveStats record, then raises all three dirty flags just as
    /// setDirty does, so each group is marked changed after a load.
    /// </summary>
    public void import (TCar.Save.SaveStats o) {
      fuelNow = o.fuelNow;
      fuelCapacity = o.fuelCapacity; cargoLoaded = o.cargoLoaded;
      fuelConsumption = o.fuelConsumption;
      cargoCapacity = o.cargoCapacity;
      healthGear = o.healthGear; healthBody = o.healthBody;
      healthPower = o.healthPower;
      fuelDirty = true; cargoDirty = true; healthDirty = true;
    }
  }

//------------------------------------------------------ health

  [System.Serializable]
  public class CarHealth {
    /// <summary>
    /// Set only by init; import leaves it untouched, so init has to run before updateFrame reads
    /// cc.taken.
    /// </summary>
    private  CarControl cc;
    public  CarHeart gear = new CarHeart ();
    public  CarHeart body = new CarHeart ();

    public CarHealth () { }
    /// <summary>
    /// Stores cc and starts both hearts asleep with their given values, numbering gear 1 and body
    /// 2.
    /// </summary>
    public void init(CarControl cc, float gearValue, float bodyValue) {
      this.cc = cc;
      gear.init (gearValue,1);
      body.init (bodyValue,2);
    }
    public void import (TCar.Save.SaveHealth o) {
      gear.import (o.gear);
      body.import (o.body);
    }
    

    /// <summary>
    /// Applies separate amounts to the two hearts; each heart ignores an amount below 0.01 by
    /// itself.
    /// </summary>
    public void reduceBy (float gearVolume, float bodyVolume) {
      gear.reduceBy (gearVolume);
      body.reduceBy (bodyVolume);
    }
    /// <summary>
    /// Hearts advance their flashing only on frames where cc.taken is true; otherwise a flash
    /// pauses where it is and resumes later.
    /// </summary>
    public void updateFrame() {
      if (cc.taken) {
        gear.updateFrame ();
        body.updateFrame ();
      }
    }

  }

  /// <summary>
  /// One health value plus the flashing state used to show it: value drops on hits, and alpha
  /// pulses between 0 and 1 while state is Flashy.
  /// </summary>
  [System.Serializable]
  public class CarHeart {

    /// <summary>
    /// Number given by the owner; CarHealth uses 1 for gear and 2 for body.
    /// </summary>
    public int no;
    /// <summary>
    /// Health amount; reduceBy moves it toward 0 and never past it.
    /// </summary>
    public float value;
    public float alpha;
    /// <summary>
    /// fi counts sine sign changes since the flash began, and the flash ends once it reaches
    /// fcount.
    /// </summary>
    public int fi, fcount; //flashing
    /// <summary>
    /// fy is the previous sine sample, ftime the time summed while flashing, fival the sine period.
    /// </summary>
    public float fy,ftime,fival;
    public  CarHeartState state;  

    public CarHeart () {}
    /// <summary>
    /// Starts the heart in Sleep with alpha 0, so updateFrame does nothing until reduceBy triggers
    /// a flash.
    /// </summary>
    public void init(float value, int no) {
      this.no = no;
      this.value = value;
      alpha = 0;
      animateView (0);
      state = CarHeartState.Sleep;
    }
    /// <summary>
    /// Restores number, value, flash counters and state, but not alpha, so alpha keeps its current
    /// value until a flashing frame writes it again.
    /// </summary>
    public void import (TCar.Save.SaveHeart o) {
      no = o.no; value = o.value;
      fi = o.fi; fcount = o.fcount;
      fy = o.fy; ftime = o.ftime; fival = o.fival;
      state = o.state;
    }

    /// <summary>
    /// Amounts under 0.01 change nothing; from 0.01 the value moves toward 0 by the amount, and
    /// from 0.02 a flash also starts. Example: value 0.5 with amount 0.015 gives 0.485 and no
    /// flash; amount 0.6 gives 0 and a flash. Negative amounts are below 0.01 and are ignored.
    /// </summary>
    public void reduceBy (float volume) {
      if (volume >= 0.01f) {
        value = Mathf.MoveTowards (value, 0, volume);
        if (volume >= 0.02f) { startFlashing();}
      }
    }
    /// <summary>
    /// Resets every counter, so a hit during a running flash restarts it from the beginning. A sine
    /// period brings two sign changes, so 12 changes with period 0.2 last about six periods, near
    /// 1.2 of the time units that ftime sums.
    /// </summary>
    public void startFlashing() {
      fi = 0; fcount = 12;
      fy = 0; ftime = 0; fival = 0.2f;
      state = CarHeartState.Flashy; 
    }
    /// <summary>
    /// Sleep does nothing, Flashy runs one animation step, and Normal goes back to Sleep.
    /// </summary>
    public void updateFrame() {
      if (state == CarHeartState.Sleep) {return;}
      // Normal is tested before Flashy, so the frame that ends a flash leaves the state at Normal,
      // and the drop to Sleep happens on the following frame.
      if (state == CarHeartState.Normal)  {animateView(0);  state = CarHeartState.Sleep;}
      if (state == CarHeartState.Flashy) {
	animateView (1);
	// The end test comes after the step, so the step that brings fi up to fcount still runs the
	// animation.
	if (fi >= fcount) {state = CarHeartState.Normal;}
      }
    }
    /// <summary>
    /// Only the value 1 changes anything: it samples a sine of ftime, counts sign changes into fi
    /// and writes alpha.
    /// </summary>
    void animateView (int flashing) {
      if (flashing == 0) {}
      if (flashing == 1) {
	// Phase within the period. Example: ftime 0.05 and fival 0.2 give 0.05 / 0.2 = 0.25 of a
	// cycle, and sin(π/2) = 1, so alpha becomes 1.
	float y = Mathf.Sin (2*Mathf.PI * (ftime%fival)/fival);
	// Time is added after sampling, so each frame shows the phase reached by the frames before it.
	ftime += Timing.dtime;
	// A change from non-negative to negative and one from negative to non-negative each count
	// once, so a full period adds 2 to fi.
	if (y < 0f & fy >= 0f) fi++;
	if (y >= 0f & fy < 0f) fi++;
	// Maps the sine from -1..1 to alpha 0..1; y = 0 gives 0.5.
	alpha = y * 0.5f + 0.5f;
	fy = y;
      }
    }
  } //------------------------------------------------------ tank
  [System.Serializable]
  public class CarTank {
    /// <summary>
    /// Set only in init; import leaves it as it was.
    /// </summary>
    CarControl cc;
    /// <summary>
    /// filling is a pending fill request that fillUpEvent clears; filled records that the full
    /// message was already shown, so the message appears once until fuel is added again.
    /// </summary>
    public  bool connected, filling, filled;
    /// <summary>
    /// Fuel fraction at or above which a fill request adds nothing.
    /// </summary>
    public  float filledAt;
    public  StateMaker <CarTankState> sm = new StateMaker <CarTankState>();

    public  CarTankFuel fuel = new CarTankFuel ();
    public  CarTankPump pump = new CarTankPump ();
    public int fillSwitch; // 0-neutral, +-1 :effectfade in


    public CarTank () {}
    /// <summary>
    /// Turns the starting amount into a fraction of capacity through fuel.init, resets the pump
    /// spring and color grade, clears all flags and starts in Consuming.
    /// </summary>
    public void init(CarControl ccon, float fnow, float fcapacity, float fconsumption) {
      cc = ccon;
      fuel.init (fnow, fcapacity, fconsumption);
      pump.init();
      connected = false; filling = false; filled = false;
      // fillSwitch starts neutral here; the code below only ever sets it to 1 or -1.
      filledAt = 0.995f; fillSwitch = 0; 
      sm.setState (CarTankState.Consuming);
    }
    /// <summary>
    /// Copies state, flags and fuel and pump values straight from the save, so fuel.level is taken
    /// as a stored fraction and not divided by capacity again. fillSwitch, cc and the pump's grade
    /// and output values are not restored, so init must run first.
    /// </summary>
    public void import (TCar.Save.SaveTank o) {
      sm.state = o.state; sm.stateC = o.stateC;
      connected = o.connected; filling = o.filling; filled = o.filled;
      filledAt = o.filledAt;
      fuel.capacity = o.fuel.capacity; fuel.consumption = o.fuel.consumption; fuel.level = o.fuel.level;
      pump.pos = o.pump.pos; pump.vel = o.pump.vel;
    }

    /// <summary>
    /// Per frame: when cc.taken is false, fuel is only burned; otherwise the pump animates, and
    /// fuel burns and fill requests are served only while stateC is Consuming.
    /// </summary>
    public void updateFrame() {
      if (!cc.taken)  {
	fuelConsumeEvent ();
	return;
      }
      sm.updateValues ();
      pumpAnimate ();
      // A pending fill is handled at most once per visit to Consuming: after fillUpEvent the state
      // becomes Filling, with 0.4f passed to setState, and neither burning nor filling runs until
      // sm.timeout is true and setState returns it to Consuming.
      if (sm.stateC == CarTankState.Consuming) {
	fuelConsumeEvent ();
	if (filling) {
	  fillUpEvent ();
	  sm.setState (CarTankState.Filling, 0.4f);
	}
      }
      if (sm.stateC == CarTankState.Filling) {
	if (sm.timeout) {
	  sm.setState (CarTankState.Consuming); 
	}
      }
    }
    /// <summary>
    /// Sets the fraction directly without clamping; fillSwitch becomes 1 for any positive level and
    /// -1 for 0 or below.
    /// </summary>
    public void setLevel (float l) {
      fuel.level = l;
      fillSwitch = ((l > 0f)?  1 : -1);
    }


    /// <summary>
    /// Serves one fill request. Below filledAt, the fuel rises by a fixed step and the pump gauge
    /// gets a push. At or above it, the full sound and message come only on the first such request,
    /// since filled stays true until a later request finds the tank below filledAt.
    /// </summary>
    void fillUpEvent () {
      filling = false; fillSwitch = 1;
      if (fuel.level < filledAt) {
	filled = false;
	// Twelve steps of 1/12 take an empty tank to 1; MoveTowards stops at 1, so 0.99 becomes 1
	// rather than 1.073.
	float step = 1f/12f;
	// The pump is raised to at least 0.5 and pushed upward less the higher it already sits.
	// Example: pos 0 becomes 0.5 with vel (2 - 0.5) * 2 = 3; pos 1.5 gets vel 1; from pos 2 upward
	// vel is 0.
	pump.pos = Mathf.Clamp (pump.pos, 0.5f, 10f);
	pump.vel = Mathf.Clamp (2f - pump.pos, 0f, 2f) *2f;
	fuel.level = Mathf.MoveTowards (fuel.level, 1f, step);
	Sounds.play (Sound.FuelFillUp10);
      }
      else  if (!filled) {
	// Reached only on the first request at or above filledAt; later requests do nothing beyond
	// clearing filling and setting fillSwitch.
	filled = true;
	Sounds.play (Sound.FuelFillUp11);
	GuiTexter.pop (GTexPos.Head,1.2f, "Your Car is full !");
      }
    }


    /// <summary>
    /// Steps the pump spring and derives its display values; it runs only on frames where cc.taken
    /// is true.
    /// </summary>
    void pumpAnimate() {
      float dt = Timing.dtime;
      // Spring back toward zero: acceleration -35·pos, a semi-implicit Euler step (position first,
      // then velocity from the old acceleration).
      float accel = -pump.pos * 35f;
      // Higher pos widens and raises the gauge. Example: pos 0.5 gives stress 1.375 and scale
      // 1.5125, 1.1, 1.
      float stress =  1f + pump.pos * 0.75f;

        pump.pos = pump.pos + pump.vel * dt;
	pump.vel = pump.vel + accel * dt;
      // Floor at rest: crossing below zero stops the spring dead instead of letting it swing
      // negative, so each push ends after one rise and fall.
      if (pump.pos < 0f) {pump.pos = 0f; pump.vel = 0f;}

      pump.gscale = new Vector3 (1.1f * stress, 0.8f * stress, 1f);
      // The blend factor (stress - 1) * 2 equals 1.5 * pos; Color.Lerp clamps it to 0..1, so from
      // pos 2/3 upward gcolor is cols[2], and at rest it is cols[3].
      pump.gcolor =  Color.Lerp (pump.grade.cols[3], pump.grade.cols [2],  (stress-1f)*2f);
      // The fuel fraction picks the body color from the grade, and ncolor copies it.
      pump.bcolor = pump.grade.color (fuel.level);
      pump.ncolor = pump.bcolor;
    }

    /// <summary>
    /// Burns fuel in proportion to the speed ratio and pedal size, scaled by consumption, a fixed
    /// 0.25 and the frame time, and never takes the level below 0.
    /// </summary>
    void fuelConsumeEvent () {
      float dt = Timing.dtime;
      float consMod = 0.25f;
      // The absolute value makes backward motion count the same as forward.
      float engineStress = Mathf.Abs (cc.motion.fore.speed)/ cc.motion.fore.limit.y;
      // The pedal runs from -1 to 1; its stress is its size, so reversing burns fuel too.
      float pedalStress = Mathf.Abs (cc.devs.engine.pedal);
      // Equal weights keep csum in 0..1 while the speed ratio stays in 0..1. Example: ratio 0.5,
      // pedal 1 or -1 gives 0.75.
      float csum = engineStress * 0.5f + pedalStress*0.5f; //max 1
      // Example: consumption 0.1, csum 0.75 and dtime 0.02 burn 0.1 * 0.75 * 0.25 * 0.02 =
      // 0.000375 of the tank fraction.
      float cval = fuel.consumption * csum * consMod * dt;

      float now0 = fuel.level;
      fuel.level = Mathf.MoveTowards (fuel.level, 0f, cval);
      // Only the frame that empties the tank sets fillSwitch to -1; a tank that is already empty
      // leaves it unchanged.
      if ((fuel.level <= 0) & (now0 > 0f))  {fillSwitch = -1;}
    }

  }


  /// <summary>
  /// Spring and display values for the pump gauge; CarTank.pumpAnimate advances pos and vel and
  /// writes gscale and the three colors.
  /// </summary>
  [System.Serializable]
  public class CarTankPump {
    
    public Vector3 gscale;
    public Color gcolor, bcolor, ncolor;

    public float pos, vel;
    
    public ColorGrade grade;

    public CarTankPump () {}

    /// <summary>
    /// grade is created only here, so pumpAnimate, which reads grade.cols and grade.color, needs
    /// init to have run first.
    /// </summary>
    public void init () {
      pos = 0; vel = 0;
      grade = new ColorGrade ();
      grade.add (new Color (1,0.25f,0,1));
      grade.add (new Color (1,1,0.3f,1));
      grade.add (new Color (1,1,1,1));
      grade.add (new Color (1,1,1,1));      
    }
  }
  /// <summary>
  /// Fuel is kept as a fraction, level being the amount over capacity, so the tank code works in
  /// 0..1 and 1 means full.
  /// </summary>
  [System.Serializable]
  public class CarTankFuel {
    public float level, capacity;
    public float consumption;
    public CarTankFuel () {}
    public void init(float now, float capacity, float consumption) {
      // Example: now 30 and capacity 60 give level 0.5. A capacity of 0 gives infinity or NaN, not
      // an exception.
      level = now / capacity;
      this.capacity = capacity; this.consumption = consumption;
    }
  }

} //namespace
