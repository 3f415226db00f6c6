// Stand-in for the native SMPlayerLib engine, a network video decoder that is not to be had. It
// exports, under the names SMPlayerLibPINVOKE uses, only the calls the program makes. It keeps
// settings and channels in the work folder, and "plays" a channel or session by sending generated
// bars, tinted from its name, to the UI about 25 times a second. Shared-playlist registration uses
// files in the system temp folder; the server behind a link is not rebuilt.
#include <algorithm>
#include <atomic>
#include <chrono>
#include <condition_variable>
#include <cstdint>
#include <cstdlib>
#include <filesystem>
#include <fstream>
#include <functional>
#include <map>
#include <mutex>
#include <random>
#include <string>
#include <thread>
#include <vector>

#ifdef _WIN32
#define SWIGEXPORT __declspec(dllexport)
#define SWIGSTDCALL __stdcall
#else
#define SWIGEXPORT __attribute__((visibility("default")))
#define SWIGSTDCALL
#endif

static const std::string divider = "#%$";

typedef char *(SWIGSTDCALL *StringCallback)(const char *);
static StringCallback stringCallback = nullptr;

// Strings handed back are made by the managed side, so its marshaller can free them.
static char *ret(const std::string &s) { return stringCallback(s.c_str()); }
static std::string str(const char *s) { return s ? s : ""; }

// The UI, calling back into the connected managed overrides; one not connected does nothing.
struct CSharpInterface {
  void(SWIGSTDCALL *setupWH)(int, int) = nullptr;
  void(SWIGSTDCALL *frameOut)() = nullptr;
  int(SWIGSTDCALL *frameOutComplete)() = nullptr;
  void(SWIGSTDCALL *msg)(const char *) = nullptr;

  void winSetupWH(int w, int h) { if (setupWH) setupWH(w, h); }
  void winFrameOut() { if (frameOut) frameOut(); }
  int winFrameOutComplete() { return frameOutComplete ? frameOutComplete() : 0; }
  void winMsg(const std::string &s) { if (msg) msg(s.c_str()); }
};

// The two frame buffers that setupBuffer2 gives, filled in turn.
static std::mutex bufferLock;
static int *buffers[2] = {nullptr, nullptr};
static int nextBuffer = 0;

static std::string trim(const std::string &s) {
  size_t b = s.find_first_not_of(" \t\r\n"), e = s.find_last_not_of(" \t\r\n");
  return b == std::string::npos ? "" : s.substr(b, e - b + 1);
}

static std::vector<std::string> split(const std::string &s) {
  std::vector<std::string> parts;
  size_t start = 0, pos;
  while ((pos = s.find(divider, start)) != std::string::npos) {
    parts.push_back(s.substr(start, pos - start));
    start = pos + divider.size();
  }
  parts.push_back(s.substr(start));
  return parts;
}

static std::string join(const std::vector<std::string> &parts) {
  std::string s;
  for (size_t i = 0; i < parts.size(); i++) s += (i ? divider : "") + parts[i];
  return s;
}

static std::string readFile(const std::filesystem::path &p) {
  std::ifstream f(p, std::ios::binary);
  return std::string(std::istreambuf_iterator<char>(f), std::istreambuf_iterator<char>());
}

static long long now() {
  return std::chrono::duration_cast<std::chrono::seconds>(std::chrono::system_clock::now().time_since_epoch()).count();
}

// Bgra32 bars tinted from the name, moving a little with each frame.
static void drawBars(int *buf, int w, int h, const std::string &name, int frame) {
  uint32_t tint = (uint32_t)std::hash<std::string>()(name) | 0x404040;
  std::vector<int> row(w);
  for (int x = 0; x < w; x++) {
    int level = 1 + ((x + frame * 8) * 8 / std::max(w, 1)) % 8;
    uint32_t px = 0xff000000;
    for (int shift = 0; shift < 24; shift += 8) px |= (((tint >> shift) & 0xff) * level / 8) << shift;
    row[x] = (int)px;
  }
  for (int y = 0; y < h; y++) std::copy(row.begin(), row.end(), buf + (size_t)y * w);
}

struct CPlayerLib {
  std::mutex m;
  std::condition_variable wake;
  std::thread decoder;
  bool quit = false;
  CSharpInterface *ui = nullptr;
  std::string work, publicIP, sessionID, url, sharedID;
  int w = 0, h = 0;
  std::map<std::string, std::string> settings;
  // Each channel as getChannelNumberStr gives it: name, selected flag, mode, s1, s2, s23, s3..s7,
  // colorstd8.
  std::vector<std::vector<std::string>> channels, loadedChannels;
  bool sessionSelected = false;
  bool playing = false;
  std::string playName;
  int playGeneration = 0;
  std::atomic<int> frames{0};

  ~CPlayerLib() {
    {
      std::lock_guard<std::mutex> lk(m);
      quit = true;
    }
    wake.notify_all();
    if (decoder.joinable()) decoder.join();
    if (!sharedID.empty() && readFile(sharedFile()).rfind(sharedID + "\n", 0) == 0)
      std::filesystem::remove(sharedFile());
  }

  void load() {
    settings.clear();
    channels.clear();
    std::ifstream sf(work + "settings.txt");
    for (std::string line; std::getline(sf, line);) {
      size_t eq = line.find('=');
      if (eq != std::string::npos) settings[line.substr(0, eq)] = line.substr(eq + 1);
    }
    std::ifstream cf(work + "channels.txt");
    for (std::string line; std::getline(cf, line);)
      if (!line.empty()) channels.push_back(split(line));
    loadedChannels = channels;
  }

  void saveSettings() {
    std::ofstream f(work + "settings.txt");
    for (auto &kv : settings) f << kv.first << '=' << kv.second << '\n';
  }

  void saveChannels() {
    std::ofstream f(work + "channels.txt");
    for (auto &c : channels) f << join(c) << '\n';
  }

  bool inRange(int no) { return no >= 0 && no < (int)channels.size(); }

  int selectedChannel() {
    for (size_t i = 0; i < channels.size(); i++)
      if (channels[i][1] == "1") return (int)i;
    return -1;
  }

  // The name of what is selected, or "" when nothing playable is.
  std::string selectedName() {
    int sel = selectedChannel();
    if (sel >= 0) return channels[sel][0];
    return sessionSelected && !sessionID.empty() ? "Session " + sessionID : "";
  }

  // Plays the selection and returns true, or stops and returns false when nothing is playable.
  bool playSelection() {
    playName = selectedName();
    playing = selectedChannel() >= 0 || !playName.empty();
    playGeneration++;
    return playing;
  }

  int audioLevel() { return playing ? 20 + (frames * 37) % 61 : 0; }

  void run() {
    int shownGeneration = 0;
    for (;;) {
      CSharpInterface *target;
      std::string name;
      int generation;
      {
        std::unique_lock<std::mutex> lk(m);
        wake.wait_for(lk, std::chrono::milliseconds(40), [this] { return quit; });
        if (quit) return;
        if (!playing || !ui) continue;
        target = ui;
        name = playName;
        generation = playGeneration;
      }
      // No engine lock is held while the UI is called back.
      if (generation != shownGeneration) {
        target->winSetupWH(w, h);
        shownGeneration = generation;
      }
      if (target->winFrameOutComplete() != 1) continue;
      {
        std::lock_guard<std::mutex> lk(bufferLock);
        if (!buffers[nextBuffer]) continue;
        drawBars(buffers[nextBuffer], w, h, name, frames);
        nextBuffer ^= 1;
      }
      frames++;
      target->winFrameOut();
    }
  }

  static std::filesystem::path sharedFile() { return std::filesystem::temp_directory_path() / "SMPlayerLib.shared"; }
  static std::filesystem::path linkFile() { return std::filesystem::temp_directory_path() / "SMPlayerLib.link"; }

  void registerShared() {
    std::ofstream(sharedFile(), std::ios::binary) << sharedID << '\n' << now() << '\n';
  }

  int checkSetShared(const std::string &link) {
    if (!link.empty()) {
      std::string content = readFile(sharedFile());
      size_t nl = content.find('\n');
      bool live = nl != std::string::npos && content.substr(0, nl) != sharedID &&
                  now() - std::atoll(content.c_str() + nl + 1) < 15;
      if (live) {
        std::ofstream(linkFile(), std::ios::binary) << link;
        return 1;
      }
      if (sharedID.empty()) sharedID = std::to_string(std::random_device()()) + std::to_string(now());
      registerShared();
      return 0;
    }
    if (sharedID.empty()) return 0;
    registerShared();
    std::string left = readFile(linkFile());
    if (left.empty()) return 0;
    std::filesystem::remove(linkFile());
    url = left;
    return 2;
  }
};

extern "C" {

SWIGEXPORT void SWIGSTDCALL SWIGRegisterStringCallback_SMPlayerLib(StringCallback callback) { stringCallback = callback; }

SWIGEXPORT void *SWIGSTDCALL CSharp_new_CSharpInterface() { return new CSharpInterface(); }
SWIGEXPORT void SWIGSTDCALL CSharp_delete_CSharpInterface(void *ui) { delete (CSharpInterface *)ui; }

SWIGEXPORT void SWIGSTDCALL CSharp_CSharpInterface_director_connect(
    void *p, void(SWIGSTDCALL *cb0)(int, int), void(SWIGSTDCALL *cb1)(), int(SWIGSTDCALL *cb2)(),
    void(SWIGSTDCALL *)(), void *(SWIGSTDCALL *)(int), int(SWIGSTDCALL *)(void *, int),
    void(SWIGSTDCALL *cb6)(const char *)) {
  CSharpInterface *ui = (CSharpInterface *)p;
  ui->setupWH = cb0;
  ui->frameOut = cb1;
  ui->frameOutComplete = cb2;
  ui->msg = cb6;
}

SWIGEXPORT void SWIGSTDCALL CSharp_setupBuffer2(int, void *p1, void *p2, int, int) {
  std::lock_guard<std::mutex> lk(bufferLock);
  buffers[0] = (int *)p1;
  buffers[1] = (int *)p2;
}

SWIGEXPORT void *SWIGSTDCALL CSharp_new_CPlayerLib() { return new CPlayerLib(); }
SWIGEXPORT void SWIGSTDCALL CSharp_delete_CPlayerLib(void *p) { delete (CPlayerLib *)p; }

#define SELF CPlayerLib *self = (CPlayerLib *)p; std::unique_lock<std::mutex> lk(self->m)

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_setUI(void *p, void *ui) { SELF; self->ui = (CSharpInterface *)ui; }

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_initializeDecoder(void *p, const char *, const char *work, int w, int h) {
  SELF;
  self->work = str(work);
  self->w = w;
  self->h = h;
  self->load();
}

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_firstStartDecoder(void *p) {
  SELF;
  if (!self->decoder.joinable()) self->decoder = std::thread(&CPlayerLib::run, self);
  self->playSelection();
}

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_restartChannel(void *p) {
  SELF;
  if (self->playSelection()) return;
  CSharpInterface *ui = self->ui;
  std::string reason = self->sessionSelected ? "No session ID to open" : "No channel selected";
  lk.unlock();
  if (ui) ui->winMsg(reason);
}

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_restartDecoder(void *p, const char *) {
  SELF;
  self->playing = false;
}

SWIGEXPORT int SWIGSTDCALL CSharp_CPlayerLib_getAudioLevel(void *p, int) { SELF; return self->audioLevel(); }

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_setupPublicIP(void *p, const char *s) { SELF; self->publicIP = trim(str(s)); }
SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_setupURL(void *p, const char *s) { SELF; self->url = str(s); }
SWIGEXPORT int SWIGSTDCALL CSharp_CPlayerLib_checkHttpRequest(void *p) { SELF; return self->url.empty() ? 0 : 2; }
SWIGEXPORT char *SWIGSTDCALL CSharp_CPlayerLib_getURL(void *p) { SELF; return ret(self->url); }

SWIGEXPORT char *SWIGSTDCALL CSharp_CPlayerLib_setupSessionIDStr(void *p, const char *s) {
  SELF;
  std::string id = trim(str(s));
  size_t cut = id.find_last_of("/=");
  if (cut != std::string::npos) id = id.substr(cut + 1);
  self->sessionID = id;
  return ret(id);
}

SWIGEXPORT char *SWIGSTDCALL CSharp_CPlayerLib_getStatusText(void *p, int) {
  SELF;
  std::string what = self->playing ? "Playing " + self->playName : "Stopped";
  return ret(what + ", " + std::to_string(self->frames) + " frames shown, public IP " + self->publicIP);
}

SWIGEXPORT char *SWIGSTDCALL CSharp_CPlayerLib_getAboutText(void *) {
  return ret("SMPlayerLib engine stand-in\nNo network decoder: it plays generated bars\n"
             "Settings and channels are kept in the work folder\nShared playlists use the temp folder");
}

SWIGEXPORT char *SWIGSTDCALL CSharp_CPlayerLib_getSettingStr(void *p, const char *what, const char *def) {
  SELF;
  auto it = self->settings.find(str(what));
  return ret(it == self->settings.end() ? str(def) : it->second);
}

SWIGEXPORT int SWIGSTDCALL CSharp_CPlayerLib_getSettingInt(void *p, const char *what, int def) {
  SELF;
  auto it = self->settings.find(str(what));
  return it == self->settings.end() ? def : std::atoi(it->second.c_str());
}

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_setSetting(void *p, const char *what, const char *val) {
  SELF;
  self->settings[str(what)] = str(val);
  self->saveSettings();
}

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_setSettingInt(void *p, const char *what, int val) {
  SELF;
  self->settings[str(what)] = std::to_string(val);
  self->saveSettings();
}

SWIGEXPORT int SWIGSTDCALL CSharp_CPlayerLib_getChannelCount(void *p) { SELF; return (int)self->channels.size(); }

SWIGEXPORT char *SWIGSTDCALL CSharp_CPlayerLib_getChannelNumberStr(void *p, int no) {
  SELF;
  return ret(self->inRange(no) ? join(self->channels[no]) : "");
}

SWIGEXPORT char *SWIGSTDCALL CSharp_CPlayerLib_addChannel(void *p, const char *s0, int mode, const char *s1, const char *s2,
                                                           const char *s23, const char *s3, const char *s4, const char *s5,
                                                           const char *s6, const char *s7, int colorstd8) {
  SELF;
  self->channels.push_back({str(s0), "0", std::to_string(mode), str(s1), str(s2), str(s23), str(s3), str(s4), str(s5),
                            str(s6), str(s7), std::to_string(colorstd8)});
  self->saveChannels();
  return ret(join(self->channels.back()));
}

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_editChannelNumber(void *p, int no, const char *s0, int mode, const char *s1,
                                                                 const char *s2, const char *s23, const char *s3,
                                                                 const char *s4, const char *s5, const char *s6,
                                                                 const char *s7, int colorstd8) {
  SELF;
  if (!self->inRange(no)) return;
  self->channels[no] = {str(s0), self->channels[no][1], std::to_string(mode), str(s1), str(s2), str(s23), str(s3),
                        str(s4), str(s5), str(s6), str(s7), std::to_string(colorstd8)};
  self->saveChannels();
}

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_deleteChannelNumber(void *p, int no) {
  SELF;
  if (!self->inRange(no)) return;
  self->channels.erase(self->channels.begin() + no);
  self->saveChannels();
}

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_duplicateChannelNumber(void *p, int no) {
  SELF;
  if (!self->inRange(no)) return;
  std::vector<std::string> copy = self->channels[no];
  copy[1] = "0";
  self->channels.insert(self->channels.begin() + no + 1, copy);
  self->saveChannels();
}

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_swapChannels(void *p, int a, int b) {
  SELF;
  if (!self->inRange(a) || !self->inRange(b)) return;
  std::swap(self->channels[a], self->channels[b]);
  self->saveChannels();
}

SWIGEXPORT void SWIGSTDCALL CSharp_CPlayerLib_revertChannelChanges(void *p) {
  SELF;
  self->channels = self->loadedChannels;
  self->saveChannels();
}

SWIGEXPORT int SWIGSTDCALL CSharp_CPlayerLib_selectChannelNumberOp(void *p, int no) {
  SELF;
  if (no != -2 && !self->inRange(no)) return -1;
  for (size_t i = 0; i < self->channels.size(); i++) self->channels[i][1] = (int)i == no ? "1" : "0";
  self->sessionSelected = no == -2;
  return no;
}

SWIGEXPORT char *SWIGSTDCALL CSharp_CPlayerLib_getMetaText2(void *p, int what, const char *, int) {
  SELF;
  if (what == 1) return ret(self->playing ? "1Video" + divider + std::to_string(self->w) + "x" + std::to_string(self->h)
                                          : "2Video" + divider + "no signal");
  if (what == 2) return ret(self->playing ? "1Audio" + divider + std::to_string(self->audioLevel())
                                          : "2Audio" + divider + "no signal");
  return ret(what == 3 ? self->selectedName() : "");
}

SWIGEXPORT int SWIGSTDCALL CSharp_CPlayerLib_checkSetShared(void *p, const char *link) { SELF; return self->checkSetShared(str(link)); }

}
