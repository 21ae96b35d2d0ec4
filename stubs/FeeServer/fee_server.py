#!/usr/bin/env python3
"""Stand-in for the vendor's fee download server (outside this project), which 002's fee file
check asks for new NHS fee files.

Serves, from a folder of its own:
  GET /FeeDownloads             {"FeeScales": [...], "FeeInformation": [...]}: the *.nhfx files in
                                FOLDER/FeeScales and the *.mfix files in FOLDER/FeeInformation
  GET /FeeScales/<name>         that fee scale file
  GET /FeeInformation/<name>    that fee information file

usage: fee_server.py FOLDER [PORT, default 80] [ADDRESS, default 127.0.0.1]
"""
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote

FOLDERS = {"FeeScales": ".nhfx", "FeeInformation": ".mfix"}


def listing(folder):
    return {kind: sorted(name for name in os.listdir(os.path.join(folder, kind)) if name.endswith(extension))
            for kind, extension in FOLDERS.items()}


def make_handler(folder):
    class FeeServer(BaseHTTPRequestHandler):
        def do_GET(self):
            parts = self.path.split("/")
            if self.path == "/FeeDownloads":
                self.answer(json.dumps(listing(folder)).encode(), "application/json")
            elif len(parts) == 3 and parts[1] in FOLDERS and os.path.isfile(os.path.join(folder, parts[1], os.path.basename(unquote(parts[2])))):
                with open(os.path.join(folder, parts[1], os.path.basename(unquote(parts[2]))), "rb") as f:
                    self.answer(f.read(), "application/octet-stream")
            else:
                self.send_error(404)

        def answer(self, body, content_type):
            self.send_response(200)
            self.send_header("Content-Type", content_type)
            self.send_header("Content-Length", str(len(body)))
            self.end_headers()
            self.wfile.write(body)

    return FeeServer


def main():
    folder = sys.argv[1]
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 80
    address = sys.argv[3] if len(sys.argv) > 3 else "127.0.0.1"
    server = ThreadingHTTPServer((address, port), make_handler(folder))
    print(f"Fee server stand-in serving {folder} on http://{address}:{server.server_port}", flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
