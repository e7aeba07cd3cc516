#!/usr/bin/env python3
"""STAND-IN for the skin tool's web servers (the availability page, the update check and the
feedback form of util/NetUtil.cs), which cannot be reached from here. It is not the real
server. The program reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), so the
fixed host names in NetUtil stay as they are.

  /web/is/index/          200, the availability check
  /skintool_update.php    the latest version, from --latest
  /fb.php (POST)          each feedback form is appended, decoded, to --feedback-log

Usage: python3 stubs/skin_server.py --port 8089 --latest 1.0.0.0 --feedback-log feedback.log
"""
import argparse
import http.server
import json
import urllib.parse

ARGS = None


class Handler(http.server.BaseHTTPRequestHandler):
    def reply(self, code, text):
        body = text.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        path = urllib.parse.urlsplit(self.path).path
        if path == "/web/is/index/":
            self.reply(200, "ok")
        elif path == "/skintool_update.php":
            self.reply(200, ARGS.latest)
        else:
            self.reply(404, "not found")

    def do_POST(self):
        path = urllib.parse.urlsplit(self.path).path
        data = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("ascii")
        if path != "/fb.php":
            self.reply(404, "not found")
            return
        form = {k: v[0] for k, v in urllib.parse.parse_qs(data, keep_blank_values=True).items()}
        with open(ARGS.feedback_log, "a", encoding="utf-8") as f:
            f.write(json.dumps(form, ensure_ascii=False) + "\n")
        self.reply(200, "ok")


def main():
    global ARGS
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=8089)
    parser.add_argument("--latest", default="1.0.0.0")
    parser.add_argument("--feedback-log", default="feedback.log")
    ARGS = parser.parse_args()
    http.server.ThreadingHTTPServer(("127.0.0.1", ARGS.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
