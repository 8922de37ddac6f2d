/*
 * Builds a daily timetable of rooms and hours for each girl and publishes it to the game
 * controller. CheckRegime compares the day stored for the current girl with today's value, then
 * either generates a new timetable or reloads the saved one from PlayerPrefs. Generation moves a
 * clock from hour 0 to 24 through the girl's time zones, picking a random unused room in each
 * zone. Each entry is saved under the girl name plus "Room" or "Hour" plus the entry index. The
 * girl name is converted to an integer that indexes girlZones and the controller's regime table.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Core
{
    [System.Serializable] public class GirlZones
    {
        public Zona[] Zones;
        public string GirlName = "Naoko";
    }

    /// <summary>
    /// A time window from TimeIn (inclusive) to TimeOut in hours, with its candidate rooms and the
    /// range of hours one visit may take.
    /// </summary>
    [System.Serializable] public class Zona
    {
        public int Number = 0;
        public string Name = "Morning";
        public float TimeIn = 0;
        public float TimeOut = 0;
        public float RoomTimeMin = 0.5f;
        public float RoomTimeMax = 3.0f;
        public ZonaRoom[] ZonaRooms = new ZonaRoom[4];
    }

    [System.Serializable] public class ZonaRoom
    {
        [HideInInspector] public bool Used = false;
        public string Name = "Kitchen";
    }

    public class RegimeConfigurator : MonoBehaviour {
        [SerializeField] private GameController gameController = null;
  
        private float time = 0;
        private int number = 0;
        [SerializeField] private GirlZones[] girlZones = new GirlZones[3]; 
        private string keyNameDayGenerateRegime = "DGR";
        private string keyNameRoom = "RegimeRoom";
        private string keyNameHour = "Hour";
  
        private string previousRoom = string.Empty;
        private GirlRegime[] girlsRegimes = new GirlRegime[0];

        public GirlZones GirlZones(int _id)
        {
            return girlZones[_id];
        }
  
        private void Start()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;   
        }
        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name == "2_Rooms")
            {
                CheckRegime();
            }
        }

        public void CheckRegime()
        {
            // GetInt returns 0 for a missing key and Today is at least 32, so a girl with no saved
            // day always gets a new timetable.
            if (PlayerPrefs.GetInt(gameController.GirlName + keyNameDayGenerateRegime) != Today)
            {
                GenerateNewRegime();
            }
            else
            {
                LoadRegime();
            }
        }

        private void GenerateNewRegime()
        {
            Clear();
            AddNewRoom();
        }

        private void AddNewRoom()
        {
            Array.Resize(ref girlsRegimes, number + 1);
            girlsRegimes[number] = new GirlRegime();
            Zona zona = CurrentZona(time); 

            string newRoomName = string.Empty; 
            bool roomIsNotRepeat = false;
            // The inner loop draws until it hits an unused room and marks that room used. The
            // outer loop draws again when the room equals the previous entry, unless it was the
            // zone's last unused room, and the rejected room stays marked used.
            while (!roomIsNotRepeat)
            {
                bool chooseRoom = false;
                while (!chooseRoom)
                {
                    int roomId = UnityEngine.Random.Range(0, zona.ZonaRooms.Length); 
                    if (!zona.ZonaRooms[roomId].Used)
                    {
                        chooseRoom = true;
                        newRoomName = zona.ZonaRooms[roomId].Name;
                        zona.ZonaRooms[roomId].Used = true;
                    }
                }
                roomIsNotRepeat = newRoomName != previousRoom || getZonaFreeRoomsCount(zona) == 0;
            }
            previousRoom = newRoomName;
            girlsRegimes[number].RoomName = newRoomName;
            girlsRegimes[number].Hour = time;
            PlayerPrefs.SetString(gameController.GirlName + keyNameRoom + number.ToString(), newRoomName);
            PlayerPrefs.SetFloat(gameController.GirlName + keyNameHour + number.ToString(), time); 

            // "Changing" and "LateDinner" always take exactly the zone's minimum time; other rooms
            // take a random float between the minimum and maximum.
            if (girlsRegimes[number].RoomName == "Changing" || girlsRegimes[number].RoomName == "LateDinner")
            {
                time += zona.RoomTimeMin;
            }
            else
            {
                time += UnityEngine.Random.Range(zona.RoomTimeMin, zona.RoomTimeMax);
            }
            // When the zone has no free room left, or the clock has passed TimeOut, the clock
            // jumps just beyond TimeOut so the next call lands in the following zone. For example,
            // in a 6 to 12 zone, 11.2 plus 1.5 gives 12.7, which becomes 12.001.
            if (getZonaFreeRoomsCount(zona) == 0 && time < zona.TimeOut)
            {
                time = zona.TimeOut + 0.001f;
            }
            if (time > zona.TimeOut)
            {
                time = zona.TimeOut + 0.001f;
            }
            number++;

            if (time < 24)
            {
                AddNewRoom();
            }
            else
            {
                // Only a finished day is handed to the controller and stamped with Today; the keys
                // for each entry were already saved above.
                gameController.regimes[gameController.CurrentRegime].regimes[Convert.ToInt32(gameController.GirlName)].girlsRegimes = girlsRegimes;
                PlayerPrefs.SetInt(gameController.GirlName + keyNameDayGenerateRegime, Today);
            }
        }

        private void LoadRegime()
        {
            int i = 0;
            // Reads entries 0, 1, 2 and onward until the first missing Hour key, so saved indices
            // must be contiguous.
            while (PlayerPrefs.HasKey(gameController.GirlName + keyNameHour + i.ToString()))
            {
                Array.Resize(ref girlsRegimes, i + 1);
                girlsRegimes[i] = new GirlRegime();
                girlsRegimes[i].RoomName = PlayerPrefs.GetString(gameController.GirlName + keyNameRoom + i);
                girlsRegimes[i].Hour = PlayerPrefs.GetFloat(gameController.GirlName + keyNameHour + i);
                i++;
            }
            gameController.regimes[gameController.CurrentRegime].regimes[Convert.ToInt32(gameController.GirlName)].girlsRegimes = girlsRegimes;
        }

        private void Clear()
        {
            time = 0;
            number = 0;
            previousRoom = string.Empty;
            // Deletes the current girl's Room and Hour keys for indices 0 to 99, while Used flags
            // are reset for every girl's zones.
            for (int i = 0; i < 100; i++)
            {
                string roomKeyName = gameController.GirlName + keyNameRoom + i;
                if (PlayerPrefs.HasKey(roomKeyName))
                {
                    PlayerPrefs.DeleteKey(roomKeyName);
                }
                roomKeyName = gameController.GirlName + keyNameHour + i;
                if (PlayerPrefs.HasKey(roomKeyName))
                {
                    PlayerPrefs.DeleteKey(roomKeyName);
                }
            }
            foreach (var girlZone in girlZones)
            {
                foreach (var zon in girlZone.Zones)
                {
                    foreach (var zonRoom in zon.ZonaRooms)
                    {
                        zonRoom.Used = false;
                    }
                }
            }
        }

        private Zona CurrentZona(float time)
        {
            var girlId = Convert.ToInt32(gameController.GirlName);
            foreach (var zonaTime in girlZones[girlId].Zones)
            {
                if (time >= zonaTime.TimeIn && time < zonaTime.TimeOut)
                {
                    return zonaTime;
                }
            }
            Debug.LogWarning("Zona was not found");
            return null;
        }

        private int getZonaFreeRoomsCount(Zona _zona)
        {
            int result = 0;
            foreach (var zonaRoom in _zona.ZonaRooms)
            {
                if (!zonaRoom.Used)
                {
                    result++;
                }
            }
            return result;
        }
     
        private int Today
        {
            get{
                // Month * 31 + Day differs for each month and day pair; for example, 5 March gives
                // 3 * 31 + 5 = 98. The year plays no part.
                DateTime now = DateTime .Now;
                return now.Month * 31 + DateTime.Now.Day;
            }
        }

        public int GetZonaNumber(float _time)
        {
            int i = 0;
            foreach (var zonaTime in girlZones[Convert.ToInt32(gameController.GirlName)].Zones)
            {
                // As in CurrentZona, TimeIn is inclusive and TimeOut exclusive. The result -1 means
                // no zone matched.
                if (_time >= zonaTime.TimeIn && _time < zonaTime.TimeOut)
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

    }
}
