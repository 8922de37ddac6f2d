/*
 * Builds a room scene from room, pose and clothing indices, and queues short text lines that it
 * shows one at a time through a separate Message object. CreateRoom records its arguments in
 * ArraySaveSettingsCreate, may queue a random line, then swaps the room, body and head sprites
 * according to orientation. LateUpdate takes the first queued line and puts it in the static text
 * field, which Message reads when it is enabled. Line types 5 to 7 also redraw the scene with that
 * type as the pose index, and Message redraws it again after it hides.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

public class CreateScence : MonoBehaviour {
    public Camera MainCamera;
    public Camera GUICamera;

    public GameObject Message;
    public GameObject Room;
    public GameObject Girl;
    public GameObject Head;

    /// <summary>
    /// Sprite tables: the Room arrays are indexed by room and the others by pose. The _1 arrays
    /// serve the landscape layout and the _2 arrays serve Portrait, so every index passed to
    /// CreateRoom must fall inside the length set in the inspector.
    /// </summary>
    public Sprite[] NewArrayTypeRoomGirl_1 = new Sprite[4];
    public Sprite[] NewArrayTypeRoomGirl_2 = new Sprite[4];

    public Sprite[] NewArrayTypeBathroomGirl_1 = new Sprite[5];
    public Sprite[] NewArrayTypeBathroomGirl_2 = new Sprite[5];

    public Sprite[] NewArrayTypeBedroomGirl_1 = new Sprite[5];
    public Sprite[] NewArrayTypeBedroomGirl_2 = new Sprite[5];

    public Sprite[] NewArrayTypeKitchenGirl_1 = new Sprite[5];
    public Sprite[] NewArrayTypeKitchenGirl_2 = new Sprite[5];

    public Sprite[] NewArrayTypeLoungeGirl_1 = new Sprite[5];
    public Sprite[] NewArrayTypeLoungeGirl_2 = new Sprite[5];

    /// <summary>
    /// Parallel queues: entry i of ArrayMessageText pairs with entry i of ArrayMessageType, so
    /// AddMessage and LateUpdate always add or remove both together.
    /// </summary>
    public ArrayList ArrayMessageText = new ArrayList();
    public ArrayList ArrayMessageType = new ArrayList();

    /// <summary>
    /// Static so Message.OnEnable can read the line chosen here; LateUpdate writes it before it
    /// activates Message.
    /// </summary>
    public static string text;

    /// <summary>
    /// Last CreateRoom arguments: slot 0 is the room, 1 the pose, and 2 to 9 the clothing.
    /// LateUpdate and Message replay these to redraw the scene with a different pose.
    /// </summary>
    public int[] ArraySaveSettingsCreate = new int[10];

    private bool ActiveMessage;
    public bool Portrait;

    static CreateScence _instance;
    public static CreateScence Instance { get { return _instance; } }

    /// <summary>
    /// Keeps the first instance as the shared Instance; any later copy destroys its own GameObject
    /// and leaves _instance unchanged.
    /// </summary>
    void Awake(){
        if (Instance != null){
            DestroyObject(gameObject);
            return;
        }
        _instance = this;
    }

	void Start () {
       
    }

    /// <summary>
    /// Acts only while Message is hidden and something is queued, so a new line waits until the
    /// current one closes.
    /// </summary>
    void LateUpdate(){
        
        if (ArrayMessageText.Count > 0){
            if (!Message.activeSelf){
                ActiveMessage = false;
                // Only the first non-null entry is used in each pass, because ActiveMessage blocks
                // later ones; null entries are left in the queue.
                for (int i = 0; i < ArrayMessageText.Count; i++){

                    if (ArrayMessageText[i] != null){
                        if (ActiveMessage == false){
                            text = ArrayMessageText[i].ToString();

                            // Types 5, 6 and 7 redraw the scene with the saved room and clothing
                            // but use the type as the pose. Message.LateUpdate restores the pose
                            // after the line closes. CreateMessage queues nothing for poses 5 to
                            // 7, so this redraw adds no new line.
                            if ((int)ArrayMessageType[i] == 5 || (int)ArrayMessageType[i] == 6 || (int)ArrayMessageType[i] == 7){
                                Instance.CreateRoom(Instance.ArraySaveSettingsCreate[0], (int)ArrayMessageType[i],Instance.ArraySaveSettingsCreate[2], Instance.ArraySaveSettingsCreate[3], Instance.ArraySaveSettingsCreate[4],
                                Instance.ArraySaveSettingsCreate[5], Instance.ArraySaveSettingsCreate[6], Instance.ArraySaveSettingsCreate[7], Instance.ArraySaveSettingsCreate[8], Instance.ArraySaveSettingsCreate[9]);
                            }

                            // Both lists drop entry i together so they stay aligned. Later indices
                            // shift down, but no other entry is touched in this pass.
                            ArrayMessageText.RemoveAt(i);
                            ArrayMessageType.RemoveAt(i);

                            ActiveMessage = true;
                        }
                    }
                }
                // Fixed world positions for the two layouts; Portrait also selects the _2 sprite
                // tables in CreateRoom.
                if(Portrait){
                    Message.transform.position = new Vector3(-180.0f, 400.0f, 0.0f);
                }else{
                    Message.transform.position = new Vector3(-400.0f, 280.0f, 0.0f);
                }
                Message.SetActive(true);

            }
        }
    }

    /// <summary>
    /// Inside this method the int parameter Message hides the Message GameObject field, and any
    /// nonzero value skips queuing a random line. The body sprite changes only for rooms 0 to 3 and
    /// only when the table slot is filled; otherwise the previous sprite stays.
    /// </summary>
    public void CreateRoom(int TypeRoom, int TypeGirl, int TypeCloth1 = 0, int TypeCloth2 = 0, int TypeCloth3 = 0, int TypeCloth4 = 0, int TypeCloth5 = 0, int TypeCloth6 = 0, int TypeCloth7 = 0, int TypeCloth8 = 0, int Message = 0){

        // Saved first so that the redraws in LateUpdate and Message can replay these exact
        // arguments.
        SaveSettingsCreate(TypeRoom, TypeGirl, TypeCloth1, TypeCloth2, TypeCloth3, TypeCloth4, TypeCloth5, TypeCloth6, TypeCloth7, TypeCloth8);

        if(Message == 0){
            CreateMessage(TypeRoom, TypeGirl);
        }

        if (Portrait){
            Room.GetComponent<SpriteRenderer>().sprite = NewArrayTypeRoomGirl_2[TypeRoom];

            if (TypeRoom == 0 && NewArrayTypeBedroomGirl_2[TypeGirl] != null){
                Girl.GetComponent<SpriteRenderer>().sprite = NewArrayTypeBedroomGirl_2[TypeGirl];
            }
            if (TypeRoom == 1 && NewArrayTypeLoungeGirl_2[TypeGirl] != null){
                Girl.GetComponent<SpriteRenderer>().sprite = NewArrayTypeLoungeGirl_2[TypeGirl];
                // Rooms 1 and 2 also swap the head sprite, which is loaded from Resources by path
                // on every call.
                Head.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ShoolGirl/Head/Lounge_22_3");
            }
            if (TypeRoom == 2 && NewArrayTypeKitchenGirl_2[TypeGirl] != null){
                Girl.GetComponent<SpriteRenderer>().sprite = NewArrayTypeKitchenGirl_2[TypeGirl];
                // Kitchen head names are 1-based: pose 0 loads Kitchen_2_1 and pose 4 loads
                // Kitchen_2_5.
                Head.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ShoolGirl/Head/Kitchen_2_" + (TypeGirl + 1));
            }
            if (TypeRoom == 3 && NewArrayTypeBathroomGirl_2[TypeGirl] != null){
                Girl.GetComponent<SpriteRenderer>().sprite = NewArrayTypeBathroomGirl_2[TypeGirl];
            }
        }else{
            // The landscape branch mirrors the portrait one, using the _1 tables and the _1 head
            // resources.
            Room.GetComponent<SpriteRenderer>().sprite = NewArrayTypeRoomGirl_1[TypeRoom];

            if (TypeRoom == 0 && NewArrayTypeBedroomGirl_1[TypeGirl] != null){
                Girl.GetComponent<SpriteRenderer>().sprite = NewArrayTypeBedroomGirl_1[TypeGirl];
            }
            if (TypeRoom == 1 && NewArrayTypeLoungeGirl_1[TypeGirl] != null){
                Girl.GetComponent<SpriteRenderer>().sprite = NewArrayTypeLoungeGirl_1[TypeGirl];
                Head.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ShoolGirl/Head/Lounge_12_3");
            }
            if (TypeRoom == 2 && NewArrayTypeKitchenGirl_1[TypeGirl] != null){
                Girl.GetComponent<SpriteRenderer>().sprite = NewArrayTypeKitchenGirl_1[TypeGirl];
                Head.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ShoolGirl/Head/Kitchen_1_" + (TypeGirl + 1));
            }
            if (TypeRoom == 3 && NewArrayTypeBathroomGirl_1[TypeGirl] != null){
                Girl.GetComponent<SpriteRenderer>().sprite = NewArrayTypeBathroomGirl_1[TypeGirl];
            }
        }
    }

    /// <summary>
    /// Only rooms 0 and 3 with poses 0 to 4 have lines, and any other pair queues nothing.
    /// Random.Range with int bounds excludes the maximum, so the index stays within each Lang
    /// array.
    /// </summary>
    void CreateMessage(int TypeRoom, int TypeGirl){
        if (TypeRoom == 0){
            if (TypeGirl == 0){
                AddMessage(Lang.ArrayMessageGirl_0_1[Random.Range(0, Lang.ArrayMessageGirl_0_1.Length)]);
            }
            if (TypeGirl == 1){
                AddMessage(Lang.ArrayMessageGirl_0_2[Random.Range(0, Lang.ArrayMessageGirl_0_2.Length)]);
            }
            if (TypeGirl == 2){
                AddMessage(Lang.ArrayMessageGirl_0_3[Random.Range(0, Lang.ArrayMessageGirl_0_3.Length)]);
            }
            if (TypeGirl == 3){
                AddMessage(Lang.ArrayMessageGirl_0_4[Random.Range(0, Lang.ArrayMessageGirl_0_4.Length)]);
            }
            if (TypeGirl == 4){
                AddMessage(Lang.ArrayMessageGirl_0_5[Random.Range(0, Lang.ArrayMessageGirl_0_5.Length)]);
            }
        }
        if (TypeRoom == 3){
            if (TypeGirl == 0){
                AddMessage(Lang.ArrayMessageGirl_3_1[Random.Range(0, Lang.ArrayMessageGirl_3_1.Length)]);
            }
            if (TypeGirl == 1){
                AddMessage(Lang.ArrayMessageGirl_3_2[Random.Range(0, Lang.ArrayMessageGirl_3_2.Length)]);
            }
            if (TypeGirl == 2){
                AddMessage(Lang.ArrayMessageGirl_3_3[Random.Range(0, Lang.ArrayMessageGirl_3_3.Length)]);
            }
            if (TypeGirl == 3){
                AddMessage(Lang.ArrayMessageGirl_3_4[Random.Range(0, Lang.ArrayMessageGirl_3_4.Length)]);
            }
            if (TypeGirl == 4){
                AddMessage(Lang.ArrayMessageGirl_3_5[Random.Range(0, Lang.ArrayMessageGirl_3_5.Length)]);
            }
        }
    }

    /// <summary>
    /// Type 0 is a plain line; types 5 to 7 also trigger the pose redraw in LateUpdate.
    /// </summary>
    public void AddMessage(string TextMessage, int Type = 0){
        ArrayMessageText.Add(TextMessage);
        ArrayMessageType.Add(Type);
    }

    /// <summary>
    /// Only the clothing values go to PlayerPrefs; the room and pose are kept only in
    /// ArraySaveSettingsCreate.
    /// </summary>
    void SaveSettingsCreate(int TypeRoom, int TypeGirl, int TypeCloth1 = 0, int TypeCloth2 = 0, int TypeCloth3 = 0, int TypeCloth4 = 0, int TypeCloth5 = 0, int TypeCloth6 = 0, int TypeCloth7 = 0, int TypeCloth8 = 0){
        
        ArraySaveSettingsCreate[0] = TypeRoom;
        ArraySaveSettingsCreate[1] = TypeGirl;

        ArraySaveSettingsCreate[2] = TypeCloth1;
        ArraySaveSettingsCreate[3] = TypeCloth2;
        ArraySaveSettingsCreate[4] = TypeCloth3;
        ArraySaveSettingsCreate[5] = TypeCloth4;
        ArraySaveSettingsCreate[6] = TypeCloth5;
        ArraySaveSettingsCreate[7] = TypeCloth6;
        ArraySaveSettingsCreate[8] = TypeCloth7;
        ArraySaveSettingsCreate[9] = TypeCloth8;

        PlayerPrefs.SetInt("Earring", TypeCloth1);
        PlayerPrefs.SetInt("Bead", TypeCloth2);
        PlayerPrefs.SetInt("Ring", TypeCloth3);
       	PlayerPrefs.SetInt("Hand", TypeCloth4);
        PlayerPrefs.SetInt("Head", TypeCloth5);
        PlayerPrefs.SetInt("Foot", TypeCloth6);
        PlayerPrefs.SetInt("Legs", TypeCloth7);
        PlayerPrefs.SetInt("Body", TypeCloth8);
    }

}
